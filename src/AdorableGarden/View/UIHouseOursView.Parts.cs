using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseOursView
    {
        /// <summary>
        /// A blank prefab has no parts: the scroller's widget, the edit and room transition
        /// anchors, the room select view and the decor scroller are made here.
        /// </summary>
        void Awake()
        {
            scrollerWidget = scrollerWidget != null ? scrollerWidget : GardenView.Part<UIWidget>(transform, "ScrollerWidget");
            anchorEditRect = anchorEditRect != null ? anchorEditRect : GardenView.Part<UIAnchor>(transform, "AnchorEditRect");
            anchorEditWidget = anchorEditWidget != null ? anchorEditWidget : GardenView.Part<UIAnchor>(transform, "AnchorEditWidget");
            anchorRoomTransition = anchorRoomTransition != null ? anchorRoomTransition : GardenView.Part<UIAnchor>(transform, "AnchorRoomTransition");
            roomSelectView = roomSelectView != null ? roomSelectView : GardenView.Part<UIHouseRoomSelectView>(transform, "UIHouseRoomSelectView");
            scroller = scroller != null ? scroller : GardenView.Part<UIHouseOursDecorScroller>(scrollerWidget.transform, "UIHouseOursDecorScroller");
        }
    }

    public partial class UIHouseDecorEditWidget
    {
        /// <summary>
        /// A blank prefab has no parts: its widget, the decor, pet and unit panels, the owned
        /// count, the move buttons (the layer front and back buttons running their clicks), the
        /// remove buttons (the remove button running its click), the done button (its click
        /// ends the edit) and the flip button (its click asks the decor's flip).
        /// </summary>
        void Awake()
        {
            widget = widget != null ? widget : gameObject.AddComponent<UIWidget>();
            decorInfo = decorInfo != null ? decorInfo : GardenView.Part<UIHouseDecorInfo>(transform, "DecorInfo");
            petInfo = petInfo != null ? petInfo : GardenView.Part<UIPetInfo>(transform, "PetInfo");
            unitInfo = unitInfo != null ? unitInfo : GardenView.Part<UIUnitInfo>(transform, "UnitInfo");
            ownedCountText = ownedCountText != null ? ownedCountText : GardenView.Part<TextMeshProUGUI>(transform, "OwnedCountText");
            moveButtons = moveButtons != null ? moveButtons : GardenView.Part<Transform>(transform, "MoveButtons").gameObject;
            if (removeButton == null)
            {
                removeButton = GardenView.Part<Button>(transform, "RemoveButton");
                removeButton.onClick.AddListener(OnRemoveButtonClick);
                GardenView.Part<Button>(moveButtons.transform, "LayerFrontButton").onClick.AddListener(OnLayerFrontButtonClick);
                GardenView.Part<Button>(moveButtons.transform, "LayerBackButton").onClick.AddListener(OnLayerBackButtonClick);
                GardenView.Part<Button>(transform, "DoneButton").onClick.AddListener(OnDoneButtonClick);
                GardenView.Part<Button>(transform, "FlipButton").onClick.AddListener(OnFlipButtonClick);
            }
            removeAllButton = removeAllButton != null ? removeAllButton : GardenView.Part<Button>(transform, "RemoveAllButton");
        }
    }

    public partial class UIHouseRoomSelectView
    {
        /// <summary>
        /// A blank prefab has no parts: the house and room names (each with its name animation), the
        /// anchors of the house list (a hidden widget with its scroller) and of the room dropdown (a hidden
        /// widget with the pool of its room buttons), the unlocked panel's anchor, the hover detection and
        /// the dropdown button (its tap opens or closes the lists).
        /// </summary>
        void Awake()
        {
            houseNameText = houseNameText != null ? houseNameText : GardenView.Part<TextMeshProUGUI>(transform, "HouseNameText");
            roomNameText = roomNameText != null ? roomNameText : GardenView.Part<TextMeshProUGUI>(transform, "RoomNameText");
            foreach (TMP_Text text in new[] { houseNameText, roomNameText })
            {
                if (text.GetComponent<AnimSimple>() == null)
                    text.gameObject.AddComponent<AnimSimple>();
            }
            if (anchorSelectScroller == null)
            {
                anchorSelectScroller = GardenView.Part<UIAnchor>(transform, "AnchorSelectScroller");
                anchorSelectScroller.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "housegame/ui/prefabs", "UIHouseOursHouseSelectScroller") { component = typeof(UIWidget), components = new[] { typeof(UIHouseOursHouseSelectScroller) } });
                anchorRoomDropdown = GardenView.Part<UIAnchor>(transform, "AnchorRoomDropdown");
                anchorRoomDropdown.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "housegame/ui/prefabs", "UIHouseRoomDropdown") { component = typeof(UIWidget), components = new[] { typeof(UIObjectPool) } });
                anchorSelectScroller.AddOrGetChild<UIWidget>().Hide();
                UIObjectPool roomButtons = anchorRoomDropdown.AddOrGetChild<UIObjectPool>();
                roomButtons.prefab = BlankPrefabParts.Add(UIHouseDecorFilterView.CellPrefab<UIHouseRoomSelectButton>(roomButtons.transform, "RoomButtonPrefab")).gameObject;
                roomButtons.GetComponent<UIWidget>().Hide();
                anchorUnlockedPanel = GardenView.Part<UIAnchor>(transform, "AnchorUnlockedPanel");
                anchorUnlockedPanel.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "housegame/ui/prefabs", "UIHouseUnlockedPanel"));
                uiHover = gameObject.AddComponent<UIHover>();
                GardenView.Part<Button>(transform, "DropdownButton").onClick.AddListener(OnDropdownButtonClick);
            }
        }
    }

    public partial class UIHouseOursHouseSelectScroller
    {
        /// <summary>
        /// A blank prefab has no parts: the grid and its house button cell (with its parts, as its copies
        /// are filled before they wake).
        /// </summary>
        void Awake()
        {
            if (enhancedGrid == null)
            {
                enhancedGrid = GardenView.Part<EnhancedGrid>(transform, "EnhancedGrid");
                UIHouseRoomSelectButton houseButton = BlankPrefabParts.Add(UIHouseDecorFilterView.CellPrefab<UIHouseRoomSelectButton>(transform, "HouseButtonPrefab"));
                houseButton.isHouse = true;
                cellPrefab = houseButton;
            }
        }
    }

    public partial class UIHouseRoomSelectButton
    {
        /// <summary>
        /// A blank prefab has no parts (a list's button gets them with its prefab): its Button, whose tap
        /// reports its house (a house card's select button also selects its card).
        /// </summary>
        void Awake()
        {
            (GetComponent<Button>() ?? gameObject.AddComponent<Button>()).onClick.AddListener(OnButtonClick);
        }
    }

    public partial class UIHouseOursDecorScroller
    {
        /// <summary>
        /// A blank prefab has no parts: the filter view's anchor, the grid and its cell prefabs.
        /// </summary>
        void Awake()
        {
            SeenDecorIds = SeenDecorIds ?? new List<string>();
            anchorFilterView = anchorFilterView != null ? anchorFilterView : GardenView.Part<UIAnchor>(transform, "AnchorFilterView");
            enhancedGrid = enhancedGrid != null ? enhancedGrid : GardenView.Part<EnhancedGrid>(transform, "EnhancedGrid");
            decorCellPrefab = decorCellPrefab != null ? decorCellPrefab : UIHouseDecorFilterView.CellPrefab<UIHouseDecorCell>(transform, "DecorCellPrefab");
            petCellPrefab = petCellPrefab != null ? petCellPrefab : UIHouseDecorFilterView.CellPrefab<UIHousePetCell>(transform, "PetCellPrefab");
            getMorePrefab = getMorePrefab != null ? getMorePrefab : UIHouseDecorFilterView.CellPrefab<UIHouseDecorGetMoreCell>(transform, "GetMorePrefab");
            if (emptyPrefab == null)
            {
                emptyPrefab = UIHouseDecorFilterView.CellPrefab<EnhancedGridCell>(transform, "EmptyPrefab");
                emptyPrefab.gameObject.AddComponent<TextMeshProUGUI>();
            }
        }
    }

    public partial class UIHouseDecorCell
    {
        /// <summary>
        /// A blank prefab has no parts: the alert and animated anchors, the cost button its
        /// alert reads and the button (its click hands the cell's decor to onClick).
        /// </summary>
        void Awake()
        {
            button = button != null ? button : GardenView.Part<Button>(transform, "Button").gameObject.AddComponent<UIButton>();
            button.onClick.AddListener(() => onClick?.Invoke(TemplateId));
            anchorAlert = anchorAlert != null ? anchorAlert : GardenView.Part<UIAnchor>(transform, "AnchorAlert");
            anchorAnimated = anchorAnimated != null ? anchorAnimated : GardenView.Part<UIAnchor>(transform, "AnchorAnimated");
            costButton = costButton != null ? costButton : GardenView.Part<UICostButton>(transform, "CostButton");
        }
    }

    public partial class UIHousePetCell
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its click hands the cell's pet to onClick).
        /// </summary>
        void Awake()
        {
            button = button != null ? button : GardenView.Part<Button>(transform, "Button").gameObject.AddComponent<UIButton>();
            button.onClick.AddListener(() => onClick?.Invoke(TemplateId));
        }
    }

    public partial class UIHouseDecorFilterView
    {
        /// <summary>
        /// A blank prefab has no parts: the selected filters' scroller (its grid and cells), the
        /// dropdowns and the clear-all button (its click clears the filters).
        /// </summary>
        void Awake()
        {
            if (selectedScroller == null)
            {
                selectedScroller = GardenView.Part<UIHouseDecorFilterSelectedScroller>(transform, "SelectedScroller");
                selectedScroller.enhancedGrid = GardenView.Part<EnhancedGrid>(selectedScroller.transform, "EnhancedGrid");
                selectedScroller.addFilterPrefab = CellPrefab<UIHouseDecorFilterSelectAddCell>(selectedScroller.transform, "AddFilterPrefab");
                selectedScroller.addFilterSmallPrefab = CellPrefab<UIHouseDecorFilterSelectAddCell>(selectedScroller.transform, "AddFilterSmallPrefab");
                UIHouseDecorFilterSelectedCell selectedCell = CellPrefab<UIHouseDecorFilterSelectedCell>(selectedScroller.transform, "SelectedFilterPrefab");
                selectedCell.filterText = selectedCell.gameObject.AddComponent<TextMeshProUGUI>();
                selectedScroller.selectedFilterPrefab = selectedCell;
            }
            if (dropdownView == null)
            {
                dropdownView = GardenView.Part<UIHouseDecorFilterDropdownView>(transform, "DropdownView");
                dropdownView.anchorDropdowns = new[] { GardenView.Part<UIAnchor>(dropdownView.transform, "AnchorDropdown0"), GardenView.Part<UIAnchor>(dropdownView.transform, "AnchorDropdown1") };
            }
            if (clearAllButton == null)
            {
                clearAllButton = GardenView.Part<Button>(transform, "ClearAllButton");
                clearAllButton.onClick.AddListener(OnClearAllButtonClick);
            }
        }

        /// <summary>
        /// An inactive UI cell the grid copies for each row (it never wakes, as a prefab does not: each copy
        /// wakes and makes its own parts).
        /// </summary>
        internal static T CellPrefab<T>(Transform parent, string partName) where T : Component
        {
            GameObject prefab = new GameObject(partName, typeof(RectTransform));
            prefab.transform.SetParent(parent, false);
            prefab.SetActive(false);
            return prefab.AddComponent<T>();
        }
    }
}
