using System.Linq;
using Miraren.UI;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A unit placed in a house: HouseView sorts it with the decor and blocks its clicks while
    /// something else is edited.
    /// </summary>
    public partial class UnitView : IHouseObjectView
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: the seeker its paths are searched with
        /// and the anchor its sprite goes in; a blank prefab lists the ctrls it carries.
        /// </summary>
        void Awake()
        {
            if (ctrls.Count == 0)
            {
                ctrls.AddRange(GetComponents<UnitViewCtrl>());
            }
            if (seeker == null)
            {
                seeker = gameObject.AddComponent<Pathfinding.Seeker>();
            }
            if (anchorUnitSprite == null)
            {
                GameObject part = new GameObject("AnchorUnitSprite");
                part.transform.SetParent(transform, false);
                anchorUnitSprite = part.AddComponent<UIAnchor>();
            }
        }

        public int RaycastSortingLayerId { get; private set; }
        public int RaycastSortingOrder { get; private set; }

        public SortingGroup GetSortingGroup()
        {
            return sortingGroups.FirstOrDefault(group => group != null);
        }

        public void SetRaycastSorting(int sortingLayerId, int sortingOrder)
        {
            RaycastSortingLayerId = sortingLayerId;
            RaycastSortingOrder = sortingOrder;
        }

        public void SetIsInteractable(bool isInteractable)
        {
            IsCanClick = isInteractable;
        }

        public long GetInstanceId() => InstanceId;

        public Animator GetAnimator() => UnitSprite != null ? UnitSprite.anim : null;
    }
}
