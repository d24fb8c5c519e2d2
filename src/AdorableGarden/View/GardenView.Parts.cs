using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenView
    {
        /// <summary>
        /// A blank prefab has no parts: the room is its own origin and floor parent, and the roof
        /// is made here, as the prefab's child.
        /// </summary>
        void Awake()
        {
            origin = origin != null ? origin : transform;
            floorParent = floorParent != null ? floorParent : transform;
            roof = roof != null ? roof : Part<Transform>(transform, "Roof");
        }

        internal static T Part<T>(Transform parent, string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(parent, false);
            return part.GetComponent<T>() ?? part.AddComponent<T>();
        }
    }

    public partial class FloorView
    {
        /// <summary>
        /// A blank prefab has no parts: the floor's sub view, touch area, background sorting group
        /// and mask are made here, as the prefab's children.
        /// </summary>
        void Awake()
        {
            subView = subView != null ? subView : GardenView.Part<FloorSubView>(transform, "FloorSubView");
            selectableObj = selectableObj != null ? selectableObj : GardenView.Part<SelectableObject>(transform, "SelectableObject");
            bgSortingGroup = bgSortingGroup != null ? bgSortingGroup : GardenView.Part<SortingGroup>(transform, "Background");
            floorMask = floorMask != null ? floorMask : GardenView.Part<SpriteMask>(transform, "FloorMask");
        }
    }
}
