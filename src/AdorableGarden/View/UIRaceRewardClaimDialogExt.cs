/*
 * Fills the reward-claim dialog for a race with the one-based rank, a rank badge clamped to the
 * available sprites, two featured avatar sprites and one chest per reward. The claim button only
 * closes the dialog.
 */
using System.Collections;
using System.Collections.Generic;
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
    public static class UIRaceRewardClaimDialogExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIRaceRewardClaimDialog dialog, string eventId, int rankFromZero, IEnumerable<LootChest> rewards)
        {
            dialog.rankText.SetText(StringUtil.ToString(rankFromZero + 1, null, false, 2.2f), true);

            // For example, with 4 badge sprites, rank index 0 uses sprite 0 and rank index 9 uses
            // sprite 3.
            int spriteIndex = Mathf.Clamp(rankFromZero, 0, dialog.rankBg.sprites.Length - 1);
            dialog.rankBg.SetSpriteIndex(spriteIndex);

            RaceLiveEventController raceController = LiveEventController.GetLiveEventController(LiveEventDef.GetById(eventId).eventType) as RaceLiveEventController;

            // Both unit renderers are optional and skipped when unset; renderer 1 gets featured
            // sprite 1 and renderer 2 gets sprite 0.
            dialog.rendererUnit1?.SetAndUpdateSprite(raceController.GetFeaturedAvatarSprite(1));
            dialog.rendererUnit2?.SetAndUpdateSprite(raceController.GetFeaturedAvatarSprite(0));

            // Chests are released before filling, so reopening the dialog does not stack chests,
            // and empty rewards leave the row empty.
            dialog.rewardsPool.ReleaseAll();

            foreach (LootChest reward in rewards)
            {
                UIChestInfo chestInfo = dialog.rewardsPool.Get<UIChestInfo>();
                chestInfo.Initialize(game, gameView, reward);
            }
        }

        public static void OnClaimButtonClick(BaseGame game, BaseGameView gameView, UIRaceRewardClaimDialog dialog)
        {
            dialog.RequestClose();
        }
    }
}
