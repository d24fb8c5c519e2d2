using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren;
using Miraren.Util;
using Miraren.ServerClock.ClientModule;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Audio;
using Miraren.AdorableGarden.Controller;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.EventsData.Contexts;
using Miraren.AdorableGarden.EventsData.Flags;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Log;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Net;
using Miraren.AdorableGarden.Query;
using Miraren.AdorableGarden.Rendering;
using Miraren.AdorableGarden.Settings;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Util;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one featured outfit and whether the player owns it or wears it.
    /// </summary>
    public static class UIRaceFeaturedOutfitViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIRaceFeaturedOutfitView outfitView, string outfitId)
        {
            // The outfit info is set only here. Refresh redoes just the status panels.
            outfitView.outfitInfo.Initialize(game, gameView, outfitId, null, true);

            CheckAndUpdateStatus(game, gameView, outfitView);
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, UIRaceFeaturedOutfitView outfitView)
        {
            CheckAndUpdateStatus(game, gameView, outfitView);
        }

        /// <summary>
        /// A locked outfit never shows the equipped panel. An unlocked one shows it only while
        /// equipped on some avatar; the slot index is discarded.
        /// </summary>
        private static void CheckAndUpdateStatus(BaseGame game, BaseGameView gameView, UIRaceFeaturedOutfitView outfitView)
        {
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
