using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIRaceEventView
    {
        float fourFPSTimer;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the leaderboard and set bonus scrollers
        /// (their grids copying a blank cell, the player's own leaderboard row another), and the
        /// customize and store buttons (their clicks open the customize view and the store).
        /// </summary>
        void Awake()
        {
            if (titleText == null)
            {
                BlankPrefabParts.Add(this);
                leaderboardScroller.cellPrefab = UIHouseDecorFilterView.CellPrefab<UIRaceLeaderboardCell>(leaderboardScroller.transform, "CellPrefab");
                leaderboardScroller.cellSelfPrefab = UIHouseDecorFilterView.CellPrefab<UIRaceLeaderboardCell>(leaderboardScroller.transform, "CellSelfPrefab");
                BlankPrefabParts.Add(leaderboardScroller);
                bonusScroller.cellPrefab = UIHouseDecorFilterView.CellPrefab<UIRaceSetBonusCell>(bonusScroller.transform, "CellPrefab");
                BlankPrefabParts.Add(bonusScroller);
                GardenView.Part<Button>(transform, "CustomizeButton").onClick.AddListener(OnCustomizeButtonClick);
                GardenView.Part<Button>(transform, "StoreButton").onClick.AddListener(OnStoreButtonClick);
            }
        }

        /// <summary>
        /// Once bound to its game, the race's timer refreshes four times a second.
        /// </summary>
        void Update()
        {
            if (game == null)
                return;
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                fourFPSTimer = 0.25f;
                OnUpdateFourFPS();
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

    public partial class UIRaceLeaderboardView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the leaderboard scroller's grid copying a blank cell
        /// (the player's own row another).
        /// </summary>
        void Awake()
        {
            if (titleText == null)
            {
                BlankPrefabParts.Add(this);
                leaderboardScroller.cellPrefab = UIHouseDecorFilterView.CellPrefab<UIRaceLeaderboardCell>(leaderboardScroller.transform, "CellPrefab");
                leaderboardScroller.cellSelfPrefab = UIHouseDecorFilterView.CellPrefab<UIRaceLeaderboardCell>(leaderboardScroller.transform, "CellSelfPrefab");
                BlankPrefabParts.Add(leaderboardScroller);
            }
        }
    }

    public partial class UIRaceRewardClaimDialog
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the rank's background selector with blank sprites for
        /// four ranks on its sprite renderer, and the claim button (its click closes the dialog).
        /// </summary>
        void Awake()
        {
            if (rankText == null)
            {
                BlankPrefabParts.Add(this);
                rankBg.sprites = new Sprite[4];
                rankBg.gameObject.AddComponent<SpriteRenderer>();
                GardenView.Part<Button>(transform, "ClaimButton").onClick.AddListener(OnClaimButtonClick);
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
