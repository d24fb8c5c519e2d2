using Miraren.UI;
using UnityEngine;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class BattlePassView
    {
        /// <summary>
        /// A blank prefab has no parts: the task widget (its three task anchors, on a canvas), the tier
        /// widget (its purchase button running its click) and its scroller, whose grid copies a blank tier cell.
        /// </summary>
        void Awake()
        {
            BattlePassTaskWidget tasks = BlankPrefabParts.Add(this).questView;
            tasks.anchorQuestCellViews ??= new[] { GardenView.Part<UIAnchor>(tasks.transform, "AnchorQuestCellView0"), GardenView.Part<UIAnchor>(tasks.transform, "AnchorQuestCellView1"), GardenView.Part<UIAnchor>(tasks.transform, "AnchorQuestCellView2") };
            if (GetComponent<Canvas>() == null)
                gameObject.AddComponent<Canvas>();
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
        /// A blank prefab has no parts: each is a blank child (the reward pool among them).
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class BattlePassItemCellView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the premium claim button (running its
        /// click) with its sprite renderer, the unlock cost running the unlock.
        /// </summary>
        void Awake()
        {
            if (BlankPrefabParts.Add(this).premClaimButton.GetComponent<SkyAssetSpriteRenderer>() == null)
                premClaimButton.gameObject.AddComponent<SkyAssetSpriteRenderer>();
            premClaimButton.onClick.AddListener(OnPremiumClaimButtonClick);
            uiUnlockCost.onClick = OnUnlockTierButtonClick;
        }
    }
}
