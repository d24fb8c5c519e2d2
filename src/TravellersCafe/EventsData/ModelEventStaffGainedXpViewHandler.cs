/*
 * Updates the HUD when a staff member gains XP and, on a level change, shows the new level's
 * bonus. When a fly-up capable bonus exists and the staff info view is the front overlay, the
 * level-up difference flies up from the staff animation's position. All of the new level's bonus
 * chests are then used to sync resource views.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventStaffGainedXpViewHandler : ModelEventViewHandler
    {
        public ModelEventStaffGainedXpViewHandler() { }

        /// <summary>
        /// Picks the first new-level bonus that can fly up and subtracts the old level's bonus of
        /// the same type. New gems 3 with old gems 1 gives 2. With no gems at the old level, a zero
        /// copy is subtracted, giving 3. A null old bonus array returns the new bonus unchanged.
        /// The new-level array must not be null, because foreach over null throws; the caller
        /// checks this first.
        /// </summary>
        LootData.Chest GetFlyByChest(LootGainSubView subView, StaffUnitData staffUnitData, int oldLvl, int newLvl)
        {
            LootData.Chest[] newBonus = staffUnitData.GetBonusAtLvl(newLvl);
            LootData.Chest foundNewBonus = null;
            foreach (LootData.Chest curBonus in newBonus)
            {
                if (subView.IsSupportFlyUpLootGain(curBonus))
                {
                    foundNewBonus = curBonus;
                    break;
                }
            }

            // With no fly-up capable bonus at the new level nothing is flown up.
            if (foundNewBonus == null)
                return null;

            //Cope with locked-to-unlocked situation
            LootData.Chest[] oldBonus = staffUnitData.GetBonusAtLvl(oldLvl);
            if (oldBonus == null)
                return foundNewBonus;

            // This zero-count copy of the new bonus is subtracted when the old level has no bonus
            // of the same type.
            LootData.Chest foundOldBonus = new LootData.Chest(foundNewBonus);
            foundOldBonus.dropCount = SkyNum.Zero;
            foreach (LootData.Chest curBonus in oldBonus)
            {
                if (curBonus.specType == foundNewBonus.specType)
                {
                    foundOldBonus = curBonus;
                    break;
                }
            }

            // A copy is changed so the template's bonus is left as it is.
            LootData.Chest bonus = new LootData.Chest(foundNewBonus);
            bonus.dropCount -= foundOldBonus.dropCount;
            return bonus;
        }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData myEventData)
        {
            ModelEventStaffGainedXPData myCastEventData = (ModelEventStaffGainedXPData)myEventData;
            // The explicit cast throws for a wrong type, so this check only stops null event data.
            if (myCastEventData == null)
                yield break;

            //Update HUD
            HeadsUpDisplaySubView curHUDSubView = coreGameView.GetSubView<HeadsUpDisplaySubView>();
            // The HUD sees every XP gain, including ones with no level change.
            curHUDSubView?.OnModelEventStaffGainedXp(myCastEventData);

            // XP without a level change plays nothing more.
            if (myCastEventData.oldLvl == myCastEventData.newLvl)
                yield break;

            //find reward for current level-up
            StaffUnitData targetStaffData = UnitData.GetUnitById(myCastEventData.staffTemplateId) as StaffUnitData;
            LootData.Chest[] bonuses = targetStaffData.GetBonusAtLvl(myCastEventData.newLvl);
            // A level with no bonus array ends here, which also keeps GetFlyByChest off a null
            // array.
            if (bonuses == null)
                yield break;

            LootGainSubView lootSubView = coreGameView.GetSubView<LootGainSubView>();
            LootData.Chest flyUpChest = GetFlyByChest(lootSubView, targetStaffData, myCastEventData.oldLvl, myCastEventData.newLvl);
            //Check if overlay's actually opened
            if (flyUpChest != null && UIOverlayController.instance.GetFrontOverlay() is StaffInfoView)
            {
                StaffInfoView staffInfoView = UIOverlayController.instance.GetFrontOverlay() as StaffInfoView;
                // The staff animation's world position is converted into the main camera's local
                // space to serve as the fly-up start.
                Vector3 localStaffPos = Camera.main.transform.worldToLocalMatrix * staffInfoView.staffAnim.transform.position;

                //Start FlyUp LootGain
                bool isFlyUpDone = false;
                lootSubView.PlayFlyUpLootGain(coreGameView, flyUpChest, null, new LootGainSubView.FlyupOptions() { startWorldPos = localStaffPos }, () =>
                {
                    isFlyUpDone = true;
                });

                //Wait till LootGain's over
                while (!isFlyUpDone)
                    yield return null;
            }

            //Just use all bonus chests. It will check for type anyway
            ViewUtil.SyncAllResourceViewsByChests(coreGame, coreGameView, bonuses);
        }
    }
}
