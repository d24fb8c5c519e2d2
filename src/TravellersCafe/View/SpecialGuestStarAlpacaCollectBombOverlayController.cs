/*
 * Sets up and tears down the star alpaca overlay that offers to continue the game. It pairs an
 * ad-cost widget for the guest-house ad category with previews of the rewards found so far. The
 * continue and quit buttons only invoke the overlay's accepted or rejected callback, if one is
 * set, and leave the decision to the code that opened it.
 */
using System.Collections.Generic;
using Miraren.Ads;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestStarAlpacaCollectBombOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectBombOverlay overlay,
            List<LootData.Chest> foundRewards)
        {
            overlay.uiAdsCost.Initialize(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.GuestHouse));
            overlay.itemPreviews.Initialize(game, gameView, foundRewards);
        }
        public static void OnUnload(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectBombOverlay overlay)
        {
            overlay.uiAdsCost.Unload();
            overlay.itemPreviews.Unload();
        }

        public static void OnContinueButtonClick(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectBombOverlay overlay)
        {
            overlay.AcceptedCallback?.Invoke();
        }
        public static void OnQuitButtonClick(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaCollectBombOverlay overlay)
        {
            overlay.RejectedCallback?.Invoke();
        }

    }
}
