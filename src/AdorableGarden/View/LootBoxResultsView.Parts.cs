using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class LootBoxResultsView
    {
        /// <summary>
        /// A blank prefab has no parts: the rewards' scroller, whose grid copies a blank reward cell
        /// (a button cell showing its chest).
        /// </summary>
        void Awake()
        {
            LootScroller scroller = BlankPrefabParts.Add(this).lootScroller;
            scroller.cellPrefab = scroller.cellPrefab != null ? scroller.cellPrefab : UIHouseDecorFilterView.CellPrefab<UIChestInfo>(scroller.transform, "CellPrefab").gameObject.AddComponent<EnhancedGridButtonCell>();
            BlankPrefabParts.Add(scroller);
        }
    }
}
