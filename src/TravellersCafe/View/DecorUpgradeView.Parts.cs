using System.Linq;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorUpgradeView
    {
        /// <summary>
        /// A blank prefab has no parts: a tab (toggle, page, lock icon and badge anchor) a room, the room list and the
        /// purchase view's prefab are made here; a tap on an unlocked room's toggle lists that room, and a slot picked in
        /// the list opens its purchase view.
        /// </summary>
        void Awake()
        {
            roomTemplateIds ??= RoomData.GetAll().Select(room => room.templateId).ToArray();
            purchaseViewPrefab ??= new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", "DecorPurchaseView") { component = typeof(DecorPurchaseView) };
            BlankPrefabParts.Add(this);
            lockIcons = roomTemplateIds.Select(id => new GameObject("LockIcon" + id)).ToArray();
            anchorUpgradeables = roomTemplateIds.Select(id => BlankPrefabParts.Add(new GameObject("AnchorUpgradeable" + id).AddComponent<UIAnchor>())).ToArray();
            roomTabBar.tabBar = new GameObject("TabBar").AddComponent<UITabBar>();
            foreach (string roomId in roomTemplateIds)
            {
                int tabIndex = roomTabBar.tabBar.tabToggles.Count;
                UIToggle tab = BlankPrefabParts.Add(new GameObject("Tab" + roomId).AddComponent<UIToggle>());
                tab.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    if (tab.interactable)
                    {
                        roomTabBar.SetTabDisplay(tabIndex, true);
                        OnTabChanged(tabIndex, true, false);
                    }
                });
                roomTabBar.tabBar.tabToggles.Add(tab);
                roomTabBar.tabWidgets.Add(new GameObject("Page" + roomId).AddComponent<UIWidget>());
            }
            roomScroller.onDecorSlotSelected += decorSlotId => OpenDecorPurchaseView(decorSlotId, null);
        }
    }

    public partial class DecorUpgradeRoomScroller
    {
        /// <summary>
        /// A blank prefab has no parts: the scroller, a line of one slot cell and the cell pool are made here.
        /// </summary>
        void Awake()
        {
            scroller ??= gameObject.AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
            lineViewPrefab ??= new GameObject("LineView", typeof(RectTransform)).AddComponent<DecorUpgradeLineCellView>();
            if (lineViewPrefab.anchorCellViews.Length == 0)
            {
                lineViewPrefab.anchorCellViews = new[] { new GameObject("AnchorCellView").AddComponent<UIPoolAnchor>() };
                lineViewPrefab.anchorCellViews[0].transform.SetParent(lineViewPrefab.transform, false);
            }
            cellViewPool ??= gameObject.AddComponent<UIObjectPool>();
        }
    }

    public partial class DecorUpgradeCellView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, and the cell's tap picks its slot.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            button.onClick.AddListener(() => onDecorSlotSelected?.Invoke(DecorSlotTemplateId));
        }
    }

    public partial class DecorPurchaseView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (the decor details' own, a line of one decor cell, the costs'
        /// pool the prefab places as a GameObjectPool), and the use and buy buttons run their click handlers as the
        /// prefab wires them.
        /// </summary>
        void Awake()
        {
            uiCostPool ??= new GameObject("uiCostPool", typeof(RectTransform)).AddComponent<GameObjectPool>();
            uiCostPool.transform.SetParent(transform, false);
            BlankPrefabParts.Add(this);
            BlankPrefabParts.Add(decorInfo);
            linePrefab.anchorCellViews = new[] { new GameObject("AnchorCellView").AddComponent<UIAnchor>() };
            linePrefab.anchorCellViews[0].transform.SetParent(linePrefab.transform, false);
            useButton.onClick.AddListener(OnUseButtonClick);
            buyButton.onClick.AddListener(OnBuyButtonClick);
        }
    }

    public partial class DecorPurchaseCellView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }
}
