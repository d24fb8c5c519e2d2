using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseRequestView
    {
        /// <summary>
        /// A blank prefab has no parts: the anchors of the decor select and house select views
        /// and the no-content panel.
        /// </summary>
        void Awake()
        {
            anchorDecorSelectView = anchorDecorSelectView != null ? anchorDecorSelectView : GardenView.Part<UIAnchor>(transform, "AnchorDecorSelectView");
            anchorHouseSelectView = anchorHouseSelectView != null ? anchorHouseSelectView : GardenView.Part<UIAnchor>(transform, "AnchorHouseSelectView");
            noContentPanel = noContentPanel != null ? noContentPanel : GardenView.Part<Transform>(transform, "NoContentPanel").gameObject;
        }
    }

    public partial class UIHouseSelectView
    {
        /// <summary>
        /// A blank prefab has no parts: its animator and a select widget for each of the two
        /// house options a request offers.
        /// </summary>
        void Awake()
        {
            selectWidgets = selectWidgets ?? new[] { GardenView.Part<UIHouseSelectWidget>(transform, "SelectWidget0"), GardenView.Part<UIHouseSelectWidget>(transform, "SelectWidget1") };
            anim = anim != null ? anim : gameObject.AddComponent<Animator>();
        }
    }

    public partial class UIHouseSelectWidget
    {
        /// <summary>
        /// A blank prefab has no parts: the description, the house render, the unit icon and the
        /// select button (its click selects the widget's house).
        /// </summary>
        void Awake()
        {
            if (selectButton == null)
            {
                BlankPrefabParts.Add(this);
                selectButton.GetComponent<Button>().onClick.AddListener(OnSelectButtonClick);
            }
        }
    }

    public partial class UIHouseRender
    {
        /// <summary>
        /// A blank prefab has no parts: the anchor the house renders into.
        /// </summary>
        void Awake()
        {
            anchorRender = anchorRender != null ? anchorRender : GardenView.Part<RenderToUITargetAnchor>(transform, "AnchorRender");
        }
    }

    public partial class UIHouseRequestDecorSelectView
    {
        /// <summary>
        /// A blank prefab has no parts: its widget, the buy widget's anchor, the slot widget, the
        /// description panel and text and the complete button (its click completes the request; hidden
        /// until the view finds its request completable).
        /// </summary>
        void Awake()
        {
            widget = widget != null ? widget : gameObject.AddComponent<UIWidget>();
            anchorBuyWidget = anchorBuyWidget != null ? anchorBuyWidget : GardenView.Part<UIAnchor>(transform, "AnchorBuyWidget");
            slotWidget = slotWidget != null ? slotWidget : GardenView.Part<UIHouseDecorSlotWidget>(transform, "SlotWidget");
            descPanel = descPanel != null ? descPanel : GardenView.Part<Transform>(transform, "DescPanel").gameObject;
            descText = descText != null ? descText : GardenView.Part<TMPro.TextMeshProUGUI>(descPanel.transform, "DescText");
            if (completeButton == null)
            {
                completeButton = GardenView.Part<Button>(transform, "CompleteButton");
                completeButton.onClick.AddListener(OnCompleteButtonClick);
                completeButton.gameObject.SetActive(false);
            }
        }
    }

    public partial class HouseCompleteConfirmDialog
    {
        /// <summary>
        /// A blank prefab has no parts: the dialog's animator, the unit info and the confirm and
        /// cancel buttons.
        /// </summary>
        void Awake()
        {
            if (dialogAnim == null)
            {
                dialogAnim = gameObject.AddComponent<Animator>();
                unitInfo = unitInfo != null ? unitInfo : GardenView.Part<UIUnitInfo>(transform, "UnitInfo");
                GardenView.Part<Button>(transform, "ConfirmButton").onClick.AddListener(OnConfirmButtonClick);
                GardenView.Part<Button>(transform, "CancelButton").onClick.AddListener(OnCancelButtonClick);
            }
        }
    }

    public partial class UIHouseDecorSlotWidget
    {
        /// <summary>
        /// A blank prefab has no parts: the decor scroller.
        /// </summary>
        void Awake()
        {
            scroller = scroller != null ? scroller : GardenView.Part<UIHouseDecorScroller>(transform, "Scroller");
        }
    }

    public partial class UIHouseDecorScroller
    {
        /// <summary>
        /// A blank prefab has no parts: its lists, the grid, its canvas group, the no-decor panel
        /// and the cell prefabs (the header's with its text).
        /// </summary>
        void Awake()
        {
            DecorIds = DecorIds ?? new List<string>();
            DecorShopRowIds = DecorShopRowIds ?? new List<string>();
            BonusDecorIds = BonusDecorIds ?? new List<string>();
            SeenDecorIds = SeenDecorIds ?? new List<string>();
            enhancedGrid = enhancedGrid != null ? enhancedGrid : GardenView.Part<EnhancedGrid>(transform, "EnhancedGrid");
            scrollerCanvasGroup = scrollerCanvasGroup != null ? scrollerCanvasGroup : gameObject.AddComponent<CanvasGroup>();
            noDecorPanel = noDecorPanel != null ? noDecorPanel : GardenView.Part<Transform>(transform, "NoDecorPanel").gameObject;
            decorCellPrefab = decorCellPrefab != null ? decorCellPrefab : UIHouseDecorFilterView.CellPrefab<UIHouseDecorCell>(transform, "DecorCellPrefab");
            decorCellWithCostPrefab = decorCellWithCostPrefab != null ? decorCellWithCostPrefab : UIHouseDecorFilterView.CellPrefab<UIHouseDecorCell>(transform, "DecorCellWithCostPrefab");
            getMorePrefab = getMorePrefab != null ? getMorePrefab : UIHouseDecorFilterView.CellPrefab<UIHouseDecorGetMoreCell>(transform, "GetMorePrefab");
            headerPrefab = headerPrefab != null ? headerPrefab : UIHouseDecorFilterView.CellPrefab<UIText>(transform, "HeaderPrefab").gameObject.AddComponent<EnhancedGridCell>();
        }
    }

    public partial class UIHouseDecorGetMoreCell
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click asks for more decor).
        /// </summary>
        void Awake()
        {
            GardenView.Part<Button>(transform, "Button").onClick.AddListener(OnClick);
        }
    }
}
