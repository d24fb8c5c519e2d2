using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class StoreTabSubWidgetHouse
    {
        /// <summary>
        /// A blank prefab has no parts: the decor catalog (its root and a tab a decor type, each
        /// with its tab bar toggle, whose tap shows its decor list while it takes taps), the
        /// voucher cells' pool and the voucher counter (its count, multiplier and fly-up receiver,
        /// blank parts).
        /// </summary>
        void Awake()
        {
            if (decorTabWidget == null)
            {
                decorCatalogRoot = GardenView.Part<Transform>(transform, "DecorCatalogRoot").gameObject;
                decorTabWidget = GardenView.Part<UITabWidget>(decorCatalogRoot.transform, "DecorTabWidget");
                decorTabWidget.tabBar = GardenView.Part<UITabBar>(decorTabWidget.transform, "TabBar");
                for (int tabIndex = 0; tabIndex < EnumUtil.GetValueCount<HouseDecorType>() - 1; tabIndex++)
                {
                    int decorTabIndex = tabIndex;
                    decorTabWidget.tabWidgets.Add(GardenView.Part<StoreHouseDecorSlotWidget>(decorTabWidget.transform, "DecorTab" + tabIndex));
                    UIToggle toggle = GardenView.Part<UIToggle>(decorTabWidget.tabBar.transform, "DecorToggle" + tabIndex);
                    toggle.gameObject.AddComponent<Button>().onClick.AddListener(() =>
                    {
                        if (toggle.interactable)
                        {
                            decorTabWidget.SetTabDisplay(decorTabIndex, true);
                        }
                    });
                    decorTabWidget.tabBar.tabToggles.Add(toggle);
                }
                decorTabWidget.onTabChanged += tabIndex => OnTabChanged(tabIndex, true);
            }
            if (resourceView == null)
            {
                resourceView = BlankPrefabParts.Add(GardenView.Part<ResourceView>(transform, "ResourceView"));
                resourceView.specType = resourceView.lootFlyUpReceiver.specType = SpecType.Voucher;
                resourceView.lootFlyUpReceiver.location = resourceView.transform;
                BlankPrefabParts.Add(resourceView.multView);
                BlankPrefabParts.Add(GardenView.Part<UIResourceInfoCount>(resourceView.resourceInfo.transform, "Count"));
            }
            voucherCellPool = voucherCellPool != null ? voucherCellPool : GardenView.Part<UIObjectPool>(transform, "VoucherCellPool");
        }
    }

    public partial class StoreHouseDecorSlotWidget
    {
        /// <summary>
        /// A blank prefab has no parts: its decor list.
        /// </summary>
        void Awake()
        {
            scroller = scroller != null ? scroller : GardenView.Part<StoreHouseDecorScroller>(transform, "Scroller");
        }
    }

    public partial class StoreHouseDecorScroller
    {
        /// <summary>
        /// A blank prefab has no parts: its lists, the grid, its canvas group, the no-decor panel
        /// and the cell prefabs (the header's with its text).
        /// </summary>
        void Awake()
        {
            DecorIds = DecorIds ?? new List<string>();
            OwnedDecorIds = OwnedDecorIds ?? new List<string>();
            enhancedGrid = enhancedGrid != null ? enhancedGrid : GardenView.Part<EnhancedGrid>(transform, "EnhancedGrid");
            scrollerCanvasGroup = scrollerCanvasGroup != null ? scrollerCanvasGroup : gameObject.AddComponent<CanvasGroup>();
            noDecorPanel = noDecorPanel != null ? noDecorPanel : GardenView.Part<Transform>(transform, "NoDecorPanel").gameObject;
            decorCellWithCostPrefab = decorCellWithCostPrefab != null ? decorCellWithCostPrefab : UIHouseDecorFilterView.CellPrefab<StoreHouseDecorCell>(transform, "DecorCellWithCostPrefab");
            headerPrefab = headerPrefab != null ? headerPrefab : UIHouseDecorFilterView.CellPrefab<UIText>(transform, "HeaderPrefab").gameObject.AddComponent<EnhancedGridCell>();
        }
    }

    public partial class StoreHouseDecorCell
    {
        /// <summary>
        /// A blank prefab has no parts: the decor info, the alert and animated anchors, the cost
        /// button and the button (its click hands the cell's decor to onClick).
        /// </summary>
        void Awake()
        {
            GardenView.Part<Button>(transform, "Button").onClick.AddListener(() => onClick?.Invoke(TemplateId));
            decorInfo = decorInfo != null ? decorInfo : GardenView.Part<UIHouseDecorInfo>(transform, "DecorInfo");
            anchorAlert = anchorAlert != null ? anchorAlert : GardenView.Part<UIAnchor>(transform, "AnchorAlert");
            anchorAnimated = anchorAnimated != null ? anchorAnimated : GardenView.Part<UIAnchor>(transform, "AnchorAnimated");
            costButton = costButton != null ? costButton : GardenView.Part<UICostButton>(transform, "CostButton");
        }
    }
}
