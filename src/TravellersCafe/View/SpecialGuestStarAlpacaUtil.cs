/*
 * Helpers that open the star alpaca dialogs from asset-bundle prefabs and fill a reward-preview
 * row. The how-to-play overlay goes through CreateOrOpenOverlay, while the confirm and pause
 * dialogs go through CreateOverlay and are opened here. The pause dialog's help button opens the
 * how-to-play overlay with the same reward and time totals.
 */
using System;
using System.Collections.Generic;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestStarAlpacaUtil
    {
        public static UIOverlay OpenHowToPlayOverlay(int totalRewardCount, int totalPlaySecs)
        {
            var prefab = new SkyAssetPrefab(AssetLoadType.AssetBundle,
                "units/specialguests/staralpaca/prefabs",
                "StarAlpacaHowToPlayOverlay");
            UIOverlay overlay = UIOverlayController.instance.CreateOrOpenOverlay<UIOverlay>(prefab);
            // The how-to-play view is looked up under the key HowToPlay in the overlay's
            // ObjectData, so the prefab has to register it under that name.
            overlay.GetComponent<ObjectData>().GetData<SpecialGuestStarAlpacaHowToPlayView>("HowToPlay")
                .Initialize(totalRewardCount, totalPlaySecs);
            
            return overlay;
        }
        
        public static void InitializeItemPreviews(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaItemPreviews itemPreviews,
            List<LootData.Chest> foundRewards)
        {
            // Walks every anchor slot rather than the reward list, so rewards beyond the slot
            // count are not shown, and noRewardIcons needs at least as many entries; for example,
            // with 5 slots and 2 rewards, slots 0 and 1 show chests and slots 2 to 4 are unloaded,
            // hidden and show the empty icon.
            for (int i = 0; i < itemPreviews.anchorRewards.Length; ++i)
            {
                if (i < foundRewards.Count)
                {
                    itemPreviews.anchorRewards[i].AddOrGetChild<UIChest>().Initialize(game, gameView, foundRewards[i]);
                    itemPreviews.noRewardIcons[i].SetActive(false);
                }
                else
                {
                    // Unloading clears any chest left from an earlier call before the anchor is
                    // hidden.
                    itemPreviews.anchorRewards[i].Unload();
                    itemPreviews.anchorRewards[i].gameObject.SetActive(false);
                    itemPreviews.noRewardIcons[i].SetActive(true);
                }
            }
        }
        
        public static SpecialGuestStarAlpacaConfirmDialog OpenConfirmDialog(int totalRewardCount, int totalPlaySecs)
        {
            var prefab = new SkyAssetPrefab(AssetLoadType.AssetBundle,
                "units/specialguests/staralpaca/prefabs",
                "StarAlpacaConfirmDialog");
            var overlay = UIOverlayController.instance.CreateOverlay<SpecialGuestStarAlpacaConfirmDialog>(prefab);
            overlay.howToPlayView.Initialize(totalRewardCount, totalPlaySecs);
            overlay.Open();

            return overlay;
        }

        public static SpecialGuestStarAlpacaPauseDialog OpenPauseDialog(GameLogicContext context, 
            List<LootData.Chest> foundRewards, int totalRewardCount, int totalPlaySecs)
        {
            var prefab = new SkyAssetPrefab(AssetLoadType.AssetBundle,
                "units/specialguests/staralpaca/prefabs",
                "StarAlpacaPauseDialog");
            var overlay = UIOverlayController.instance.CreateOverlay<SpecialGuestStarAlpacaPauseDialog>(prefab);
            overlay.itemPreviews.Initialize(context.game, context.view, foundRewards);

            // The listener captures the totals so the help overlay shows this session's values.
            overlay.howToPlayButton.onClick.AddListener(() =>
            {
                SpecialGuestStarAlpacaUtil.OpenHowToPlayOverlay(totalRewardCount, totalPlaySecs);
            });

            overlay.Open();
            return overlay;
        }

    }
}
