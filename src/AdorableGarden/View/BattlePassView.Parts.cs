using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class BattlePassView
    {
        /// <summary>
        /// A blank prefab has no parts: the task widget (its three task anchors, on a canvas drawn by a UI camera,
        /// where a claimed task's rewards fly up from), the tier
        /// widget (its purchase button running its click) and its scroller, whose grid copies a blank tier cell.
        /// </summary>
        void Awake()
        {
            BattlePassTaskWidget tasks = BlankPrefabParts.Add(this).questView;
            tasks.anchorQuestCellViews ??= new[] { GardenView.Part<UIAnchor>(tasks.transform, "AnchorQuestCellView0"), GardenView.Part<UIAnchor>(tasks.transform, "AnchorQuestCellView1"), GardenView.Part<UIAnchor>(tasks.transform, "AnchorQuestCellView2") };
            if (GetComponent<Canvas>() == null)
                gameObject.AddComponent<Canvas>().worldCamera = GardenView.Part<Camera>(transform, "UICamera");
            BlankPrefabParts.Add(tasks);
            BattlePassScroller scroller = BlankPrefabParts.Add(battlePassWidget).scroller;
            battlePassWidget.battlePassPurchaseButton.onClick.AddListener(battlePassWidget.OnBattlePassPurchaseButtonClick);
            scroller.cellViewPrefab = scroller.cellViewPrefab != null ? scroller.cellViewPrefab : UIHouseDecorFilterView.CellPrefab<BattlePassItemCellView>(scroller.transform, "CellViewPrefab");
            BlankPrefabParts.Add(scroller);
        }
    }

    public partial class BattlePassTaskCellView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child (the reward pool among them), the not-claimed panel
        /// the claim button (running its click), shown as the completed panel while the task waits for its claim.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this).notClaimedPanel.AddComponent<Button>().onClick.AddListener(OnClaimButtonClick);
            completedPanels = new[] { notClaimedPanel };
        }
    }

    public partial class BattlePassItemCellView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the premium claim button (running its
        /// click) with its sprite renderer, the free complete panel (shown while the free tier can be
        /// claimed) the free claim button, the unlock cost running the unlock.
        /// </summary>
        void Awake()
        {
            if (BlankPrefabParts.Add(this).premClaimButton.GetComponent<SkyAssetSpriteRenderer>() == null)
                premClaimButton.gameObject.AddComponent<SkyAssetSpriteRenderer>();
            premClaimButton.onClick.AddListener(OnPremiumClaimButtonClick);
            freeCompletePanel.AddComponent<Button>().onClick.AddListener(OnFreeClaimButtonClick);
            uiUnlockCost.onClick = OnUnlockTierButtonClick;
        }
    }
}
