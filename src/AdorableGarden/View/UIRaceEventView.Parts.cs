using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIRaceEventView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the leaderboard and set bonus scrollers
        /// (their grids copying a blank cell), and the customize and store buttons (their clicks open
        /// the customize view and the store).
        /// </summary>
        void Awake()
        {
            if (titleText == null)
            {
                BlankPrefabParts.Add(this);
                leaderboardScroller.cellPrefab = UIHouseDecorFilterView.CellPrefab<UIRaceLeaderboardCell>(leaderboardScroller.transform, "CellPrefab");
                BlankPrefabParts.Add(leaderboardScroller);
                bonusScroller.cellPrefab = UIHouseDecorFilterView.CellPrefab<UIRaceSetBonusCell>(bonusScroller.transform, "CellPrefab");
                BlankPrefabParts.Add(bonusScroller);
                GardenView.Part<Button>(transform, "CustomizeButton").onClick.AddListener(OnCustomizeButtonClick);
                GardenView.Part<Button>(transform, "StoreButton").onClick.AddListener(OnStoreButtonClick);
            }
        }
    }

    public partial class UIRaceLeaderboardCell
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child (the reward pool among them), the rank's
        /// selector with blank sprites for four ranks on its sprite renderer.
        /// </summary>
        void Awake()
        {
            if (BlankPrefabParts.Add(this).rankSpriteSelector.sprites == null)
            {
                rankSpriteSelector.sprites = new Sprite[4];
                rankSpriteSelector.gameObject.AddComponent<SpriteRenderer>();
            }
        }
    }

    public partial class UIRaceSetBonusCell
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);
    }

    public partial class UIRaceFeaturedOutfitView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);
    }
}
