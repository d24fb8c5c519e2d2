using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIGardenPerksView
    {
        /// <summary>
        /// A blank prefab has no parts: the perks scroller, whose grid copies a blank perk cell.
        /// </summary>
        void Awake()
        {
            UIGardenPerksScroller perksScroller = BlankPrefabParts.Add(this).scroller;
            perksScroller.cellPrefab = perksScroller.cellPrefab != null ? perksScroller.cellPrefab : UIHouseDecorFilterView.CellPrefab<UIGardenPerkCell>(perksScroller.transform, "CellPrefab");
            BlankPrefabParts.Add(perksScroller);
        }
    }

    public partial class UIGardenPerkCell
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child (the buy button a cost button).
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);
    }
}
