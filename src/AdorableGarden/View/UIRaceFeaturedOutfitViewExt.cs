/*
 * Shows one featured outfit card on the race screen and keeps its locked and equipped badges in
 * step with the player's outfits. Initialize sets up the outfit info, then runs the same status
 * check that Refresh repeats after an outfit is equipped.
 */
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren;
using Miraren.Util;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIRaceFeaturedOutfitViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIRaceFeaturedOutfitView outfitView, string outfitId)
        {
            outfitView.outfitInfo.Initialize(game, gameView, outfitId, null, true);

            CheckAndUpdateStatus(game, gameView, outfitView);
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, UIRaceFeaturedOutfitView outfitView)
        {
            CheckAndUpdateStatus(game, gameView, outfitView);
        }

        private static void CheckAndUpdateStatus(BaseGame game, BaseGameView gameView, UIRaceFeaturedOutfitView outfitView)
        {
            // A locked outfit always hides the equipped badge. An unlocked one hides the lock and
            // shows the badge only if an avatar wears it; the returned slot is discarded.
            bool isUnlocked = game.outfitManager.IsOutfitUnlocked(outfitView.OutfitId);
            if (isUnlocked)
            {
                bool isEquipped = game.avatarManager.IsOutfitEquipped(outfitView.OutfitId, out int _);
                outfitView.isEquippedPanel.SetActive(isEquipped);

                outfitView.lockedPanel.SetActive(false);
            }
            else
            {
                outfitView.isEquippedPanel.SetActive(false);

                outfitView.lockedPanel.SetActive(true);
            }
        }
    }
}
