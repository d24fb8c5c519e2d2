using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenPrestigeView
    {
        /// <summary>
        /// A blank prefab has no parts: the sub-chapters' scroller, whose grid copies a blank
        /// sub-chapter cell and a blank last cell.
        /// </summary>
        void Awake()
        {
            GardenPrestigeScroller prestigeScroller = BlankPrefabParts.Add(this).scroller;
            prestigeScroller.cellPrefab = prestigeScroller.cellPrefab != null ? prestigeScroller.cellPrefab : UIHouseDecorFilterView.CellPrefab<GardenPrestigeCell>(prestigeScroller.transform, "CellPrefab");
            prestigeScroller.lastCellPrefab = prestigeScroller.lastCellPrefab != null ? prestigeScroller.lastCellPrefab : UIHouseDecorFilterView.CellPrefab<EnhancedGridCell>(prestigeScroller.transform, "LastCellPrefab");
            BlankPrefabParts.Add(prestigeScroller);
        }
    }

    public partial class GardenPrestigeCell
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the prestige panel with its button
        /// (its click asks for the prestige).
        /// </summary>
        void Awake()
        {
            if (prestigePanel == null)
            {
                BlankPrefabParts.Add(this);
                GardenView.Part<Button>(prestigePanel.transform, "PrestigeButton").onClick.AddListener(OnPrestigeButtonClick);
            }
        }
    }

    public partial class GardenPrestigeCeremonyView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, its canvas and the camera it is seen
        /// by, and the confirm button (its click ends the ceremony).
        /// </summary>
        void Awake()
        {
            if (gardenNameText == null)
            {
                BlankPrefabParts.Add(this);
                gameObject.AddComponent<Canvas>().worldCamera = GardenView.Part<Camera>(transform, "UICamera");
                GardenView.Part<Button>(transform, "ConfirmButton").onClick.AddListener(OnConfirmButtonClick);
            }
        }
    }
}
