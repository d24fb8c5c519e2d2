/*
 * Spawns valentines through the Valentine live-event controller when the buff's own unit pays at a
 * table during a Valentine event, as long as a visit charge remains and the cooldown has passed.
 * OnBuffPay checks these conditions in turn and returns at the first one that fails; a full pass
 * records the visit and then asks the controller to spawn. GetCDSecByCharges draws longer waits as
 * charges run low, and the min and max fields only feed the tooltip.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.Util;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffValentines : BuffLimitedVisit
    {
        /// <summary>
        /// Used here only as the tooltip values for _X1 and _X2.
        /// </summary>
        private int minValentines = 7;
        private int maxValentines = 10;

        public BuffValentines()
            : base(
                cdSec: 7200,
                maxCharges: 5
            )
        {
            des = new StringParamLoc(I2.Loc.ScriptLocalization.BuffDes.BuffValentines);            
            desKeyToNames = InitAbilityDesKeyNames(new object[]
            {
                "_X1", nameof(minValentines),
                "_X2", nameof(maxValentines)
            });
        }

        bool IsTablePlacementId(string placementId)
        {
            if (string.IsNullOrEmpty(placementId))
            {
                return false;
            }
            return placementId.StartsWith("CafeTablePickup");
        }

        public override void OnBuffPay(GameLogicContext context, long unitInstanceId, Unit payer, string placementPointId, List<Item> paidItems)
        {
            if (payer.instanceId != unitInstanceId)
            {
                // this unit is not the one paying
                return;
            }

            if (!IsTablePlacementId(placementPointId))
            {
                // only update if its form a table             
                return;
            }

            if (paidItems == null || paidItems.Count <= 0 || (paidItems[0].prop & Item.ItemProperty.SKY_CURRENCY) < 0)
            {
                // not spade, return
                return;
            }

            // With no running live event, or one that has no definition, there is nothing to
            // spawn.
            var liveEventInfo = context.game.liveEventManager.liveEventSeasonData;
            if (liveEventInfo == null)
            { 
                return; 
            }

            var eventDef = LiveEventDefData.GetById(liveEventInfo.id);
            if (eventDef == null)
            {
                return;
            }

            // enforce own event 
            if (eventDef.eventType != LiveEventType.Valentine)
            { 
                return; 
            }

            // Refreshes the stored charges before reading them, and the pay stops here when none
            // are left.
            if (RefreshAndGetVisitCharges(context.game) <= 0)
            {
                return;
            }

            // Check cooldown before being called
            var cd = GetCDUntil(context.game);
            // The cooldown end is compared against server time in Unix seconds, so the buff stays
            // idle until that moment.
            var nowTime = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (cd > nowTime)
            {
                // not available yet
                return;
            }
            // The visit is recorded before the controller is asked to spawn.
            OnUnitVisitDone(context.game);



            var controller = SkyLiveEventController.GetControllerByEventType(eventDef.eventType) as SkyLiveEventValentineController;
            controller.HandleSpawnValentines(context);
        }

        /// <summary>
        /// With 4 or more charges the wait is drawn between 180 and 300 seconds, with 3 between 240
        /// and 480, with 2 between 420 and 660, and with 1 or none between 900 and 1800.
        /// </summary>
        protected override int GetCDSecByCharges(RandomUtil.Generator random, short numCharges)
        {
            // longer    ------------->   shorter
            if (numCharges >= 4)
                return random.Range(180, 300);
            if (numCharges >= 3)
                return random.Range(240, 480);
            if (numCharges >= 2)
                return random.Range(420, 660);
            return random.Range(900, 1800);
        }
    }
}
