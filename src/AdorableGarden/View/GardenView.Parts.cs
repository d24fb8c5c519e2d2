using Miraren.UI;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenView
    {
        /// <summary>
        /// A blank prefab has no parts: the room is its own origin and floor parent, and the roof
        /// and the level-up effect pools are made here, as the prefab's children.
        /// </summary>
        void Awake()
        {
            origin = origin != null ? origin : transform;
            floorParent = floorParent != null ? floorParent : transform;
            roof = roof != null ? roof : Part<Transform>(transform, "Roof");
            vfxFloorLevelUpPool = vfxFloorLevelUpPool != null ? vfxFloorLevelUpPool : Part<ReferencePool<GameObjectPoolable>>(transform, "VfxFloorLevelUpPool");
            vfxFloorTopLevelUpPool = vfxFloorTopLevelUpPool != null ? vfxFloorTopLevelUpPool : Part<ReferencePool<GameObjectPoolable>>(transform, "VfxFloorTopLevelUpPool");
            vfxItemLevelUpPool = vfxItemLevelUpPool != null ? vfxItemLevelUpPool : Part<ReferencePool<GameObjectPoolable>>(transform, "VfxItemLevelUpPool");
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
        /// A blank prefab has no parts: the floor's sub view, touch area, background sorting group,
        /// mask and background effect parent are made here, as the prefab's children.
        /// </summary>
        void Awake()
        {
            subView = subView != null ? subView : GardenView.Part<FloorSubView>(transform, "FloorSubView");
            selectableObj = selectableObj != null ? selectableObj : GardenView.Part<SelectableObject>(transform, "SelectableObject");
            bgSortingGroup = bgSortingGroup != null ? bgSortingGroup : GardenView.Part<SortingGroup>(transform, "Background");
            floorMask = floorMask != null ? floorMask : GardenView.Part<SpriteMask>(transform, "FloorMask");
            bgVfxParent = bgVfxParent != null ? bgVfxParent : GardenView.Part<Transform>(transform, "BgVfxParent");
        }
    }

    public partial class CropFloorSubView
    {
        /// <summary>
        /// A blank prefab has no parts: the top floor's mask, the locked alert's anchor, the level
        /// button's place and its prefab are made here.
        /// </summary>
        void Awake()
        {
            topFloorMask = topFloorMask != null ? topFloorMask : GardenView.Part<SpriteMask>(transform, "TopFloorMask");
            anchorFloorLocked = anchorFloorLocked != null ? anchorFloorLocked : GardenView.Part<UIAnchor>(transform, "AnchorFloorLocked");
            locLevelView = locLevelView != null ? locLevelView : GardenView.Part<Transform>(transform, "LocLevelView");
            levelViewPrefab = levelViewPrefab ?? new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/ui/floor/prefabs", "UIFloorLevelButton") { component = typeof(UIFloorLevelButton) };
        }
    }

    public partial class CropSetView
    {
        /// <summary>
        /// A blank prefab has no parts: the crop view's prefab is set here.
        /// </summary>
        void Awake()
        {
            cropViewPrefab = cropViewPrefab ?? new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/crops/shared/prefabs", "CropView");
        }
    }

    public partial class CropView
    {
        /// <summary>
        /// A blank prefab has no parts: the planter's anchor and the animator are made here.
        /// </summary>
        void Awake()
        {
            anchorPlanter = anchorPlanter != null ? anchorPlanter : GardenView.Part<Anchor>(transform, "AnchorPlanter");
            anim = anim != null ? anim : gameObject.AddComponent<Animator>();
        }
    }

    public partial class PlanterView
    {
        /// <summary>
        /// A blank prefab has no parts: the crop's anchor is made here.
        /// </summary>
        void Awake()
        {
            anchorCrop = anchorCrop != null ? anchorCrop : GardenView.Part<Anchor>(transform, "AnchorCrop");
        }
    }
}
