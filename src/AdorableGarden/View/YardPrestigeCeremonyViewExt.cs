/*
 * Fills the yard prestige ceremony screen with the yard's name and thumbnail and one pooled
 * chest-info widget per reward. The widgets are kept in reward order so callers can look one up by
 * index. The confirm button only requests that the view close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Miraren.Audio;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public static class YardPrestigeCeremonyViewExt
    {
        public static void Initialize(YardGame game, YardGameView gameView, YardPrestigeCeremonyView ceremonyView, LootChest[] rewards)
        {
            var yardTemplate = AdorableGarden.Template.YardTemplate.GetById(game.yardTemplateId);
            ceremonyView.yardNameText.SetText(yardTemplate.name);
            
            ceremonyView.thumbnailRndr.SetAndUpdateSprite(yardTemplate.yardThumbnail, null);

            // A null rewards array leaves the earlier reward widgets and list untouched, while the
            // name and thumbnail are still updated.
            if(rewards != null)
            {
                if(ceremonyView.RewardViews == null) ceremonyView.RewardViews = new List<UIChestInfo>();
                else                                 ceremonyView.RewardViews.Clear();

                // All pooled widgets are released before new ones are taken, so calling Initialize
                // again doesn't stack widgets from an earlier ceremony.
                ceremonyView.rewardsPool.ReleaseAll();

                foreach(var reward in rewards)
                {
                    var ui = ceremonyView.rewardsPool.Get<UIChestInfo>();
                    ui.Initialize(game, gameView, reward);
                    // Widgets are added in the same order as rewards, so RewardViews[i] shows
                    // rewards[i].
                    ceremonyView.RewardViews.Add(ui);
                }
            }
        } 

        public static UIChestInfo GetRewardView(YardGame game, YardGameView gameView, YardPrestigeCeremonyView ceremonyView, int rewardIndex)
        {
            // A missing list or an out-of-range index gives null instead of throwing.
            if(ceremonyView.RewardViews == null || rewardIndex < 0 || rewardIndex >= ceremonyView.RewardViews.Count) return null;
            else                                                                                                      return ceremonyView.RewardViews[rewardIndex];
        }

        public static void OnConfirmButtonClick(YardGame game, YardGameView gameView, YardPrestigeCeremonyView ceremonyView)
        {
            ceremonyView.RequestClose();
        }
    }
}
