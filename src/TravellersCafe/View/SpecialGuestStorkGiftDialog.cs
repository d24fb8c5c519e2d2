/*
 * A dialog showing the stork's gifts. It stores the game and view, then lets
 * SpecialGuestStorkGiftDialogController fill it from the given loot chests. Every later call
 * forwards to the controller with this dialog, so Initialize must come first. Its public fields
 * hold state the controller works with: the chosen gift index, whether claim all was pressed, and
 * a callback for that press. ClaimAllStart and ClaimAllDone bracket claiming everything, while
 * RevealGift and SetGiftIsClaimed update one gift by its index.
 */
using System;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The stork's gifts: pick one, or watch an ad to claim them all.
    /// </summary>
    public partial class SpecialGuestStorkGiftDialog : UIOverlay
    {
        public Animator anim;
        public UIAnchor[] buttonAnchors;
        public SkyAssetPrefab[] buttonPrefabs;
        public bool closeOnBackgroundClick;
        public bool isClaimAllButtonClicked;
        public Action onClaimAllButtonClick;
        public int selectedGiftIndex;
        public TMP_Text speechText;
        public GameObject watchAdButtons;
        public UIResource watchAdCost;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public GameLogicContext Context { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest[] loots)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestStorkGiftDialogController.Initialize(game, gameView, this, loots);
        }

        public void ClaimAllStart() => SpecialGuestStorkGiftDialogController.ClaimAllStart(Game, GameView, this);
        /// <summary>
        /// Only the game, not its view, goes with the end of a claim all.
        /// </summary>
        public void ClaimAllDone() => SpecialGuestStorkGiftDialogController.ClaimAllDone(Game, this);
        public void OnGiftButtonClick(int buttonIndex) => SpecialGuestStorkGiftDialogController.OnGiftButtonClick(this, buttonIndex);
        public void OnClaimAllButtonClick() => SpecialGuestStorkGiftDialogController.OnClaimAllButtonClick(this);
        public void RevealGift(int giftIndex, LootData.Chest giftChest, bool isClaimed) => SpecialGuestStorkGiftDialogController.RevealGift(Context, this, giftIndex, giftChest, isClaimed);
        public void SetGiftIsClaimed(int giftIndex, bool isClaimed) => SpecialGuestStorkGiftDialogController.SetGiftIsClaimed(this, giftIndex, isClaimed);
    }
}
