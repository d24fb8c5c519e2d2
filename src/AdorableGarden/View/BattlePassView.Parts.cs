using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class BattlePassView
    {
        /// <summary>
        /// A blank prefab has no parts: the task widget (no task anchors), the tier widget and its
        /// scroller, whose grid copies a blank tier cell.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).questView);
            BattlePassScroller scroller = BlankPrefabParts.Add(battlePassWidget).scroller;
            scroller.cellViewPrefab = scroller.cellViewPrefab != null ? scroller.cellViewPrefab : UIHouseDecorFilterView.CellPrefab<BattlePassItemCellView>(scroller.transform, "CellViewPrefab");
            BlankPrefabParts.Add(scroller);
        }
    }

    public partial class BattlePassItemCellView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the premium claim button with its sprite renderer.
        /// </summary>
        void Awake()
        {
            if (BlankPrefabParts.Add(this).premClaimButton.GetComponent<SkyAssetSpriteRenderer>() == null)
                premClaimButton.gameObject.AddComponent<SkyAssetSpriteRenderer>();
        }
    }
}
