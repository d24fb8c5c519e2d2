using EnhancedUI.EnhancedScroller;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class StaffInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: the staff info's parts (the close button closing it, the For Hire panel's button
        /// hiring the staff), the buffs list's pool, the staff's
        /// level panel (in its unit info) and the tab bar (a toggle a tab, whose tap shows its page: the buffs or the skin list)
        /// are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).buffsView);
            closeButton.onClick.AddListener(OnCloseButtonClick);
            actionPanel.AddComponent<Button>().onClick.AddListener(OnActionPanelClick);
            BlankPrefabParts.Add(new GameObject("StaffUnitInfoXp", typeof(RectTransform)).AddComponent<StaffUnitInfoXp>()).transform.SetParent(staffInfo.transform, false);
            tabWidget.tabBar = new GameObject("TabBar", typeof(RectTransform)).AddComponent<UITabBar>();
            tabWidget.tabBar.transform.SetParent(tabWidget.transform, false);
            foreach (TabType tabType in new[] { TabType.Buffs, TabType.Skin })
            {
                UIToggle toggle = new GameObject("Tab" + tabType, typeof(RectTransform)).AddComponent<UIToggle>();
                toggle.transform.SetParent(tabWidget.tabBar.transform, false);
                toggle.gameObject.AddComponent<Button>().onClick.AddListener(() =>
                {
                    if (toggle.interactable)
                    {
                        SetTab(tabType);
                    }
                });
                tabWidget.tabBar.tabToggles.Add(toggle);
            }
            tabWidget.tabWidgets.Add(buffsView);
            tabWidget.tabWidgets.Add(skinScroller);
        }
    }

    public partial class SkinInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, and the upgrade (or unlock) and equip buttons run their
        /// click handlers for the skin shown.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            upgradeButton.onClick.AddListener(() => OnUpgradeButtonClick(SkinId));
            equipButton.onClick.AddListener(() => OnEquipButtonClick(SkinId));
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
