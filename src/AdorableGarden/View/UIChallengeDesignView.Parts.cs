using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeDesignView
    {
        /// <summary>
        /// A blank prefab has no parts: the challenge info with its requirements (the required tags' pool and
        /// text), the scroller's widget and the decor
        /// scroller, the submit render and panel (its submit button's click submits), and the anchors of the buy widget, edit rect,
        /// edit widget and resource list.
        /// </summary>
        void Awake()
        {
            if (challengeInfo == null)
            {
                challengeInfo = GardenView.Part<UIChallengeInfo>(transform, "ChallengeInfo");
                BlankPrefabParts.Add(GardenView.Part<UIChallengeInfoRequirements>(challengeInfo.transform, "Requirements"));
            }
            scrollerWidget = scrollerWidget != null ? scrollerWidget : GardenView.Part<UIWidget>(transform, "ScrollerWidget");
            scroller = scroller != null ? scroller : GardenView.Part<UIChallengeDecorScroller>(scrollerWidget.transform, "UIChallengeDecorScroller");
            submitRender = submitRender != null ? submitRender : GardenView.Part<UIHouseRender>(transform, "SubmitRender");
            if (submitPanel == null)
            {
                submitPanel = GardenView.Part<Transform>(transform, "SubmitPanel").gameObject;
                GardenView.Part<Button>(submitPanel.transform, "SubmitButton").onClick.AddListener(OnSubmitButtonClick);
            }
            anchorDecorBuyWidget = anchorDecorBuyWidget != null ? anchorDecorBuyWidget : GardenView.Part<UIAnchor>(transform, "AnchorDecorBuyWidget");
            anchorDecorEditRect = anchorDecorEditRect != null ? anchorDecorEditRect : GardenView.Part<UIAnchor>(transform, "AnchorDecorEditRect");
            anchorDecorEditWidget = anchorDecorEditWidget != null ? anchorDecorEditWidget : GardenView.Part<UIAnchor>(transform, "AnchorDecorEditWidget");
            anchorResourceList = anchorResourceList != null ? anchorResourceList : GardenView.Part<UIAnchor>(transform, "AnchorResourceList");
        }
    }

    public partial class UIChallengeDecorScroller
    {
        /// <summary>
        /// A blank prefab has no parts: the filter view's anchor, the grid and its cell prefabs.
        /// </summary>
        void Awake()
        {
            anchorFilterView = anchorFilterView != null ? anchorFilterView : GardenView.Part<UIAnchor>(transform, "AnchorFilterView");
            enhancedGrid = enhancedGrid != null ? enhancedGrid : GardenView.Part<EnhancedGrid>(transform, "EnhancedGrid");
            headerPrefab = headerPrefab != null ? headerPrefab : UIHouseDecorFilterView.CellPrefab<UIText>(transform, "HeaderPrefab").gameObject.AddComponent<EnhancedGridCell>();
            if (emptyPrefab == null)
            {
                emptyPrefab = UIHouseDecorFilterView.CellPrefab<EnhancedGridCell>(transform, "EmptyPrefab");
                emptyPrefab.gameObject.AddComponent<TextMeshProUGUI>();
            }
            gachaPrefab = gachaPrefab != null ? gachaPrefab : UIHouseDecorFilterView.CellPrefab<UIChallengeGachaCell>(transform, "GachaPrefab");
            decorCellPrefab = decorCellPrefab != null ? decorCellPrefab : UIHouseDecorFilterView.CellPrefab<UIHouseDecorCell>(transform, "DecorCellPrefab");
            decorCellWithCostPrefab = decorCellWithCostPrefab != null ? decorCellWithCostPrefab : UIHouseDecorFilterView.CellPrefab<UIHouseDecorCell>(transform, "DecorCellWithCostPrefab");
            petCellPrefab = petCellPrefab != null ? petCellPrefab : UIHouseDecorFilterView.CellPrefab<UIHousePetCell>(transform, "PetCellPrefab");
        }
    }

    public partial class UIChallengeGachaCell
    {
        /// <summary>
        /// A blank prefab has no parts: the draw's info and the owned panel with its count text.
        /// </summary>
        void Awake()
        {
            gachaInfo = gachaInfo != null ? gachaInfo : GardenView.Part<UIChallengeInfoGacha>(transform, "GachaInfo");
            ownedPanel = ownedPanel != null ? ownedPanel : GardenView.Part<Transform>(transform, "OwnedPanel").gameObject;
            ownedCountText = ownedCountText != null ? ownedCountText : GardenView.Part<TextMeshProUGUI>(ownedPanel.transform, "OwnedCountText");
        }
    }

    public partial class UIHouseDecorTag
    {
        /// <summary>
        /// A blank prefab has no parts: the tag's back image and its text, tinted as the front.
        /// </summary>
        void Awake()
        {
            tagText = tagText != null ? tagText : GardenView.Part<TextMeshProUGUI>(transform, "TagText");
            backGraphics = backGraphics ?? new Graphic[] { GardenView.Part<Image>(transform, "Back") };
            frontGraphics = frontGraphics ?? new Graphic[] { tagText };
        }
    }
}
