using EnhancedUI.EnhancedScroller;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class StaffInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: the staff info's parts, the buffs list's pool and the staff's level panel (in its
        /// unit info) are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).buffsView);
            BlankPrefabParts.Add(new GameObject("StaffUnitInfoXp", typeof(RectTransform)).AddComponent<StaffUnitInfoXp>()).transform.SetParent(staffInfo.transform, false);
        }
    }

    public partial class BreadScroller
    {
        /// <summary>
        /// A blank prefab has no parts: the scroller, a line of one bread and the bread cell pool are made here; the
        /// pool's copies carry a BreadCellView with its blank parts.
        /// </summary>
        void Awake()
        {
            scroller ??= gameObject.AddComponent<EnhancedScroller>();
            if (linePrefab == null)
            {
                linePrefab = new GameObject("LineView", typeof(RectTransform)).AddComponent<BreadLineCellView>();
                linePrefab.anchorCellViews = new[] { new GameObject("AnchorCellView").AddComponent<UIAnchor>() };
                linePrefab.anchorCellViews[0].transform.SetParent(linePrefab.transform, false);
            }
            if (cellViewPool == null)
            {
                cellViewPool = gameObject.AddComponent<UIObjectPool>();
                cellViewPool.prefab = new GameObject("CellView", typeof(RectTransform));
                cellViewPool.prefab.SetActive(false);
                cellViewPool.prefab.transform.SetParent(transform, false);
                BlankPrefabParts.Add(cellViewPool.prefab.AddComponent<BreadCellView>());
            }
        }
    }

    public partial class StaffInfoFeedBreadAnim
    {
        /// <summary>
        /// A blank prefab has no parts: the bread's anchor and the flight's start and end points are made here.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);
    }
}
