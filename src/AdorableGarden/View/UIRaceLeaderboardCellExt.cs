/*
 * Fills one leaderboard row with the name, avatar, rank number and badge, rank rewards and score.
 * The rank is cell.DataIndex, the zero-based position in the entries, so it must be set before
 * Initialize; the race view sets it for its fixed self cell.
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
    public static class UIRaceLeaderboardCellExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIRaceLeaderboardCell cell, string eventId, dbLeaderboardEntry<Avatar> entry)
        {
            cell.nameText.SetText(entry.name, true);
            bool isSelf = game.GetPlayerId() == entry.pid;
            // The player's own row shows the local avatar at index 0 instead of the entry's stored
            // json, so current outfits appear.
            if (isSelf)
            {
                Avatar avatar = game.avatarManager.GetByIndex(0);
                cell.unitInfo.Initialize(game, gameView, avatar);
            }
            else
            {
                cell.unitInfo.Initialize(game, gameView, entry.json);
            }

            int rank = cell.DataIndex;
            // The displayed rank is one-based, so DataIndex 0 shows 1.
            cell.rankText.SetText(StringUtil.ToString(rank + 1, null, false, 2.2f), true);

            // Ranks past the last badge sprite reuse it. For example, with 3 sprites, rank index 7
            // clamps to sprite 2.
            int spriteIndex = Mathf.Clamp(rank, 0, cell.rankSpriteSelector.sprites.Length - 1);
            cell.rankSpriteSelector.SetSpriteIndex(spriteIndex);

            InitializeRewards(game, gameView, cell, eventId);

            // The score is rounded to a whole number before it is formatted.
            cell.scoreText.SetText(StringUtil.ToString(MathUtil.RoundToLong(entry.aiScore), null, false, 2.2f), true);
        }

        private static void InitializeRewards(BaseGame game, BaseGameView gameView, UIRaceLeaderboardCell cell, string eventId)
        {
            int rank = cell.DataIndex;

            LiveEventDef def = LiveEventDef.GetById(eventId);
            RaceRewardDef rewardDef = RaceRewardDef.GetByType(def.rewardType);
            RaceRewardTier rewardTier = rewardDef.GetRewardTierByRank(rank);
            // Each non-null reward in the tier takes another pooled chest view, so a row shows
            // between zero and three chests.
            if (rewardTier.reward1 != null)
            {
                UIChestInfo rewardInfo = cell.rewardPool.Get<UIChestInfo>();
                rewardInfo.Initialize(game, gameView, rewardTier.reward1);
            }
            if (rewardTier.reward2 != null)
            {
                UIChestInfo rewardInfo = cell.rewardPool.Get<UIChestInfo>();
                rewardInfo.Initialize(game, gameView, rewardTier.reward2);
            }
            if (rewardTier.reward3 != null)
            {
                UIChestInfo rewardInfo = cell.rewardPool.Get<UIChestInfo>();
                rewardInfo.Initialize(game, gameView, rewardTier.reward3);
            }
        }
    }
}
