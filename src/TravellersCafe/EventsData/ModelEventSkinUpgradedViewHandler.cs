/*
 * Shows the bonus gained when a skin's level rises. The shown amount is the new level's bonus
 * minus the old level's bonus of the same type, and it flies up when fly-up is supported. Resource
 * views are then synced to the full new-level bonus.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using System.Collections;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventSkinUpgradedViewHandler : ModelEventViewHandler
    {
        public ModelEventSkinUpgradedViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {

            ModelEventSkinUpgradedData myEventData = eventData as ModelEventSkinUpgradedData;

            //find reward for current level-up
            SkinData skinData = SkinData.GetSkinDataById(myEventData.skinId);
            LootData.Chest bonusForOldLevel = skinData.GetBonus((int)myEventData.oldLvl);
            // The levels are cast to int to index the skin's bonus table.
            LootData.Chest bonusForNewLevel = skinData.GetBonus((int)myEventData.newLvl);

            if (bonusForNewLevel != null)
            {
                //find bonus difference
                LootData.Chest levelUpBonus = new LootData.Chest(bonusForNewLevel);
                // Only a same-type old bonus is subtracted. Old 5 and new 8 of one type fly up 3.
                // If the types differ, or there is no old bonus, the full 8 flies up.
                if (bonusForOldLevel != null && bonusForOldLevel.specType == bonusForNewLevel.specType)
                {
                    levelUpBonus.dropCount -= bonusForOldLevel.dropCount;
                }

                //gain bonus as FlyUp when supported                
                LootGainSubView lootGain = coreGameView.GetSubView<LootGainSubView>();
                if (lootGain.IsSupportFlyUpLootGain(levelUpBonus))
                {
                    bool isFlyUpDone = false;
                    lootGain.PlayFlyUpLootGain(coreGameView, levelUpBonus, null, new LootGainSubView.FlyupOptions(), () => { isFlyUpDone = true; });
                    while (isFlyUpDone == false)
                        yield return null;
                }

                // The sync uses the full new-level bonus, not the difference.
                ViewUtil.SyncAllResourceViewsByChest(coreGame, coreGameView, bonusForNewLevel);
            }
        }
    }
}
