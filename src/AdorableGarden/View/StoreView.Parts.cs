using System;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class StoreView
    {
        /// <summary>
        /// A blank prefab has no parts: the resource bar's anchor, the tab bar and one alert anchor
        /// per tab are made here, as the prefab's children, and its canvas, drawn by a UI camera
        /// (where a bought offer's loot flies up from).
        /// </summary>
        void Awake()
        {
            gameObject.AddComponent<Canvas>().worldCamera = GardenView.Part<Camera>(transform, "UICamera");
            anchorResourceView = anchorResourceView != null ? anchorResourceView : GardenView.Part<UIAnchor>(transform, "AnchorResourceView");
            tabWidget = tabWidget != null ? tabWidget : GardenView.Part<StoreTabWidget>(transform, "StoreTabWidget");
            tabAlerts = tabAlerts ?? Array.ConvertAll(StoreTabWidget.TabOfferTypes(), type => GardenView.Part<UIAnchor>(transform, "TabAlert" + type));
        }
    }

    public partial class StoreTabWidget
    {
        /// <summary>
        /// The offer type of each tab, in tab order (every type after None).
        /// </summary>
        internal static SkySpecialOfferType[] TabOfferTypes()
        {
            return Array.FindAll(Miraren.Util.EnumUtil.GetValues<SkySpecialOfferType>(), type => type != SkySpecialOfferType.None);
        }

        /// <summary>
        /// A blank prefab has no parts: one page a tab, each with its offer list (the generated
        /// offers of the Permanent tab in the offer grid; the house tab's page is its own), the tab bar (a toggle a tab, whose tap
        /// shows its page while it takes taps), and the house tab's lock and label.
        /// </summary>
        void Awake()
        {
            if (tabWidget == null)
            {
                tabWidget = GardenView.Part<UITabWidget>(transform, "TabWidget");
                tabWidget.tabBar = GardenView.Part<UITabBar>(tabWidget.transform, "TabBar");
                foreach (SkySpecialOfferType type in TabOfferTypes())
                {
                    int tabIndex = tabWidget.tabWidgets.Count;
                    StoreTabSubWidget page = type == SkySpecialOfferType.house ? GardenView.Part<StoreTabSubWidgetHouse>(tabWidget.transform, type + "Tab") : GardenView.Part<StoreTabSubWidget>(tabWidget.transform, type + "Tab");
                    if (!(page is StoreTabSubWidgetHouse))
                    {
                        page.scroller = type == SkySpecialOfferType.Permanent ? OfferScroller(page.transform) : ItemScroller(page.transform);
                        page.scroller.enhancedGrid = GardenView.Part<EnhancedGrid>(page.scroller.transform, "EnhancedGrid");
                    }
                    tabWidget.tabWidgets.Add(page);
                    UIToggle toggle = GardenView.Part<UIToggle>(tabWidget.tabBar.transform, type + "Toggle");
                    toggle.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                    {
                        if (toggle.interactable)
                        {
                            tabWidget.SetTabDisplay(tabIndex, true);
                        }
                    });
                    tabWidget.tabBar.tabToggles.Add(toggle);
                }
            }
            houseTabLock = houseTabLock != null ? houseTabLock : GardenView.Part<Transform>(transform, "HouseTabLock").gameObject;
            houseTabText = houseTabText != null ? houseTabText : GardenView.Part<TMPro.TextMeshProUGUI>(transform, "HouseTabText").gameObject;
        }

        static StoreOfferScroller OfferScroller(Transform parent)
        {
            StoreOfferScroller scroller = GardenView.Part<StoreOfferScroller>(parent, "StoreOfferScroller");
            scroller.cellPrefab = CellPrefab<StoreItemCell>(scroller.transform, "CellPrefab");
            scroller.cellWithItemsPrefab = CellPrefab<StoreItemCell>(scroller.transform, "CellWithItemsPrefab");
            return scroller;
        }

        static StoreScroller ItemScroller(Transform parent)
        {
            StoreScroller scroller = GardenView.Part<StoreScroller>(parent, "StoreScroller");
            scroller.headerPrefab = CellPrefab<UIText>(scroller.transform, "HeaderPrefab").gameObject.AddComponent<EnhancedGridCell>();
            scroller.itemCellPrefab = CellPrefab<StoreItemCell>(scroller.transform, "ItemCellPrefab");
            scroller.lootboxCellPrefab = CellPrefab<StoreItemCell>(scroller.transform, "LootboxCellPrefab");
            return scroller;
        }

        /// <summary>
        /// An inactive UI cell the grid copies for each row.
        /// </summary>
        static T CellPrefab<T>(Transform parent, string partName) where T : Component
        {
            GameObject prefab = new GameObject(partName, typeof(RectTransform));
            prefab.transform.SetParent(parent, false);
            T cell = prefab.AddComponent<T>();
            prefab.SetActive(false);
            return cell;
        }
    }

    public partial class StoreItemCell
    {
        /// <summary>
        /// A blank prefab has no parts: the purchase button (its click asks for the purchase) and
        /// the cost button are made here; its info is the one the prefab carries (the Skip-It Pass cell's).
        /// </summary>
        void Awake()
        {
            itemInfo = itemInfo != null ? itemInfo : GetComponent<StoreItemInfo>();
            purchaseButton = purchaseButton != null ? purchaseButton : GardenView.Part<UnityEngine.UI.Button>(transform, "PurchaseButton").gameObject.AddComponent<UIButton>();
            purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
            costButton = costButton != null ? costButton : GardenView.Part<UICostButton>(transform, "CostButton");
        }
    }

    public partial class StoreItemInfoSkipItPass
    {
        /// <summary>
        /// A blank prefab has no parts: the claims-left panel with its text and the next claim's
        /// timer panel with its text are made here.
        /// </summary>
        void Awake()
        {
            claimsLeftPanel = claimsLeftPanel != null ? claimsLeftPanel : GardenView.Part<Transform>(transform, "ClaimsLeftPanel").gameObject;
            claimsLeftText = claimsLeftText != null ? claimsLeftText : GardenView.Part<TMPro.TextMeshProUGUI>(claimsLeftPanel.transform, "ClaimsLeftText");
            nextTimerPanel = nextTimerPanel != null ? nextTimerPanel : GardenView.Part<Transform>(transform, "NextTimerPanel").gameObject;
            nextTimer = nextTimer != null ? nextTimer : GardenView.Part<TMPro.TextMeshProUGUI>(nextTimerPanel.transform, "NextTimer");
        }
    }

    public partial class StoreItemRaceSetCell
    {
        /// <summary>
        /// A blank prefab has no parts: one offer cell for each offer of the race's set, five in the
        /// guaranteed-box prefab (with its progress bar) and four in the classic one, are made here.
        /// </summary>
        void Awake()
        {
            if (offerCells == null)
            {
                bool isGuaranteedBox = name.StartsWith("StoreItemSetCell_GuaranteedBox");
                offerCells = new StoreItemCell[isGuaranteedBox ? 5 : 4];
                for (int i = 0; i < offerCells.Length; i++)
                {
                    offerCells[i] = GardenView.Part<StoreItemCell>(transform, "OfferCell" + i);
                }
                ProgressbarView = isGuaranteedBox ? GardenView.Part<StoreItemRaceGuaranteedBoxProgressbar>(transform, "ProgressbarView") : null;
            }
        }
    }

    public partial class StoreItemRaceGuaranteedBoxProgressbar
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the claim button's click claiming the keys.
        /// </summary>
        void Awake()
        {
            if (ClaimKeysButton == null)
            {
                Miraren.TravellersCafe.View.BlankPrefabParts.Add(this);
            }
            ClaimKeysButton.onClick.AddListener(OnClaimButtonClick);
        }
    }
}
