using EnhancedUI.EnhancedScroller;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public abstract partial class DelayScroller
    {
        /// <summary>
        /// A blank prefab has no parts: the scroller, a line of one cell and the cell pool are made here; the pool's
        /// copies carry the list's cell view (TCell) with its blank parts.
        /// </summary>
        protected void AddBlankParts<TLine, TCell>() where TLine : DelayLineCellView where TCell : Component
        {
            scroller ??= gameObject.AddComponent<EnhancedScroller>();
            if (lineViewPrefab == null)
            {
                lineViewPrefab = new GameObject("LineView", typeof(RectTransform)).AddComponent<TLine>();
                lineViewPrefab.anchorCellViews = new[] { new GameObject("AnchorCellView").AddComponent<UIPoolAnchor>() };
                lineViewPrefab.anchorCellViews[0].transform.SetParent(lineViewPrefab.transform, false);
            }
            if (cellViewPool == null)
            {
                cellViewPool = gameObject.AddComponent<UIObjectPool>();
                cellViewPool.prefab = new GameObject("CellView", typeof(RectTransform));
                cellViewPool.prefab.SetActive(false);
                cellViewPool.prefab.transform.SetParent(transform, false);
                BlankPrefabParts.Add(cellViewPool.prefab.AddComponent<TCell>());
            }
        }
    }

    public partial class StaffManageScroller
    {
        void Awake() => AddBlankParts<StaffManageLineCellView, StaffManageCellView>();
    }

    public partial class SkinManageScroller
    {
        void Awake() => AddBlankParts<DelayLineCellView, SkinManageCellView>();
    }
}
