/*
 * Fills the ceremony screen shown after a prestige. It uses the player's stored chapter and
 * subchapter indexes to pick between a move panel and a renovate panel. The renovate panel
 * compares floor counts of the previous and current gardens. It also builds one reward view per
 * reward chest and keeps them in a list that GetRewardView indexes into.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    public static class GardenPrestigeCeremonyViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, GardenPrestigeCeremonyView ceremonyView, LootChest[] rewards)
        {
            // Texts
            PlayerStatsManager playerStatMgr = gameView.gameModel.playerStatsManager;
            // Despite the names, both values are indexes read from player stats, not counts.
            int numChapters = playerStatMgr.GetPlayerStat<int>(PlayerStat.ChapterIndex);
            int numSubChapters = playerStatMgr.GetPlayerStat<int>(PlayerStat.CurrentSubchapterIndex);
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            ceremonyView.gardenNameText.SetText(gardenTemplate.name);

            // Stars
            ceremonyView.starPool.ReleaseAll();
            // Inclusive loop: subchapter index n gives n + 1 stars, matching the prestige cells.
            for (int i = 0; i <= numSubChapters; i++)
            {
                ceremonyView.starPool.Get();
            }

            // Crop info
            CropFloorDef cropFloorDef = gardenTemplate.cropFloorDefs[0];
            ceremonyView.cropInfo.Initialize(game, gameView, cropFloorDef.defId);

            // Renovate or move info
            if (numSubChapters == 0)    
            {
                // Moving to next chapter

                // Panels
                ceremonyView.renovatePanel.SetActive(false);
                ceremonyView.movePanel.SetActive(true);
            }
            else
            {
                // Renovating

                // Panels
                ceremonyView.renovatePanel.SetActive(true);
                ceremonyView.movePanel.SetActive(false);

                // Get old floor count
                int lastChapterSubIndex = numSubChapters - 1;
                // The previous garden is the subchapter one below the current one in the same
                // chapter, e.g. index 2 compares against subchapter 1's garden.
                GardenTemplate lastGardenTemplate = GardenTemplate.GetGardenTemplateById(ChapterTemplate.GetChapterByIndex(numChapters).GetSubChapterByIndex(lastChapterSubIndex));
                int oldFloorCount = lastGardenTemplate.GetNumFloors();

                // Get new floor count
                int newFloorCount = gardenTemplate.GetNumFloors();
               
                ceremonyView.oldFloorCountText.SetText(oldFloorCount.ToString());
                ceremonyView.newFloorCountText.SetText(newFloorCount.ToString());
            }

            // Rewards
            if (rewards != null)
            {
                if (ceremonyView.RewardViews == null)
                {
                    ceremonyView.RewardViews = new List<UIChestInfo>();
                }
                else
                {
                    ceremonyView.RewardViews.Clear();
                }

                // The list and the pool are reset together, so RewardViews[i] always matches
                // rewards[i].
                ceremonyView.rewardsPool.ReleaseAll();
                foreach (LootChest reward in rewards)
                {
                    UIChestInfo rewardCtrl = ceremonyView.rewardsPool.Get<UIChestInfo>();
                    rewardCtrl.Initialize(game, gameView, reward);
                    ceremonyView.RewardViews.Add(rewardCtrl);
                }
            }
        }

        public static UIChestInfo GetRewardView(GardenGame game, GardenGameView gameView, GardenPrestigeCeremonyView ceremonyView, int rewardIndex)
        {
            // Out-of-range or not-yet-built indexes return null instead of throwing.
            if (ceremonyView.RewardViews == null || rewardIndex < 0 || rewardIndex >= ceremonyView.RewardViews.Count)
            {
                return null;
            }

            return ceremonyView.RewardViews[rewardIndex];
        }

        public static void OnConfirmButtonClick(GardenGame game, GardenGameView gameView, GardenPrestigeCeremonyView ceremonyView)
        {
            ceremonyView.RequestClose();
        }
    }
}
