using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class NeighborSelectView
    {
        /// <summary>
        /// A blank prefab has no parts: the reroll button (running its click) and the scroller, whose grid
        /// copies a blank outfit neighbour cell.
        /// </summary>
        void Awake()
        {
            NeighborScroller neighborScroller = BlankPrefabParts.Add(this).scroller;
            rerollButton.onClick.AddListener(OnRerollButtonClick);
            neighborScroller.outfitCellPrefab = neighborScroller.outfitCellPrefab != null ? neighborScroller.outfitCellPrefab : UIHouseDecorFilterView.CellPrefab<NeighborCell>(neighborScroller.transform, "OutfitCellPrefab");
            BlankPrefabParts.Add(neighborScroller);
        }
    }

    public partial class NeighborCell
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the free, cost and ad buttons running their clicks, and
        /// the info button (over the couple) its own.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this).buttonFree.onClick.AddListener(OnFreeButtonClick);
            (transform.Find("InfoButton") ?? GardenView.Part<UnityEngine.UI.Button>(transform, "InfoButton").transform).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnInfoButtonClick);
            buttonCost.onClick = OnCostButtonClick;
            buttonAds.onClick = OnAdsButtonClick;
        }
    }
}
