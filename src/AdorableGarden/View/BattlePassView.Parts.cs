using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class BattlePassView
    {
        /// <summary>
        /// A blank prefab has no parts: the task widget (no task anchors), the tier widget (its
        /// purchase button running its click) and its scroller, whose grid copies a blank tier cell.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).questView);
            BattlePassScroller scroller = BlankPrefabParts.Add(battlePassWidget).scroller;
            battlePassWidget.battlePassPurchaseButton.onClick.AddListener(battlePassWidget.OnBattlePassPurchaseButtonClick);
            scroller.cellViewPrefab = scroller.cellViewPrefab != null ? scroller.cellViewPrefab : UIHouseDecorFilterView.CellPrefab<BattlePassItemCellView>(scroller.transform, "CellViewPrefab");
            BlankPrefabParts.Add(scroller);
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
