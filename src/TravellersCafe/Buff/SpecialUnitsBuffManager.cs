/*
 * Passes game events on to the buff attached to each unit in play. Each public method gets all
 * buffed units from the game, looks up each unit's template by its templateId, skips templates
 * with no buff id, resolves the buff through BuffLibrary and calls the matching hook with that
 * unit's instance id. Value hooks such as cook time, bake bonus and hatch bonus pass a running
 * value through the buffs in turn, so later buffs see earlier results. Only the update pass
 * catches exceptions per buff. The two promoter queries read one staff entry directly instead of
 * looping.
 */
using Miraren.Numeric;
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Buff
{
    /// <summary>
    /// Holds no state: every member is static, and each call reads the current buffed units from
    /// the game it is given.
    /// </summary>
    public class SpecialUnitsBuffManager
    {
        /// <summary>
        /// Runs toExecute once per buffed unit. Each call is wrapped in its own try/catch, so a
        /// buff that throws is logged and the loop moves on to the next unit. The stack trace goes
        /// out as a warning and the message as an error. Templates are filtered only on a non-empty
        /// buffId, with no check on the template's type.
        /// </summary>
        private static void OnBuffExecuteSafe(GameLogicContext context, Action<Buff, long, GameLogicContext> toExecute)
        {
            var staffings = context.game.GetAllUnitsWithBuff();
            foreach (var staffing in staffings)
            {
                // The unit's templateId picks its template data, while its instanceId is what the
                // buff hook receives as the owner.
                var staffUnit = UnitData.GetUnitById(staffing.templateId);
                if (staffUnit == null || string.IsNullOrEmpty(staffUnit.buffId)) continue;
                string buffId = staffUnit.buffId;
                var buff = BuffLibrary.GetBuffById(buffId);
                try
                {
                    toExecute(buff, staffing.instanceId, context);
                }
                catch (Exception e)
                {
                    SkyDebug.LogWarning("[StaffBuffManager].OnBuffExecuteSafe has stacktrace: " + e.StackTrace);
                    SkyDebug.LogError("[StaffBuffManager].OnBuffExecuteSafe Buff " + buffId + " has error " + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns 0 when the staff manager has no entry under the "PromoterStaffUnitData" key.
        /// Otherwise it resolves that staff's template from staffId, treats its buff as a
        /// BuffPromoter and lets that buff compute the seconds left for this staff entry.
        /// </summary>
        public static float GetWatchAdAutoPromoteSecLeft(CoreGame game)
        {
            var staff = game.staffManager.Get("PromoterStaffUnitData");
            if (staff == null) return 0;

            var staffUnit = UnitData.GetUnitById(staff.staffId) as StaffUnitData;
            var buff = BuffLibrary.GetBuffById(staffUnit.buffId) as BuffPromoter;
            return buff.GetWatchAdAutoPromoteSecLeft(staff);
        }

        /// <summary>
        /// Uses the same lookup as GetWatchAdAutoPromoteSecLeft. With no promoter it returns
        /// DateTimeOffset.MaxValue, a time later than any real cooldown end.
        /// </summary>
        public static DateTimeOffset GetWatchAdAutoPromoteCD(CoreGame game)
        {
            var staff = game.staffManager.Get("PromoterStaffUnitData");
            if (staff == null) return DateTimeOffset.MaxValue;

            var staffUnit = UnitData.GetUnitById(staff.staffId) as StaffUnitData;
            var buff = BuffLibrary.GetBuffById(staffUnit.buffId) as BuffPromoter;
            return buff.GetWatchAdAutoPromoteCDUnix(staff);
        }

        /// <summary>
        /// The only hook routed through OnBuffExecuteSafe, so an exception in one buff's update
        /// does not stop the other buffs from updating with the same deltaTime.
        /// </summary>
        public static void OnBuffUpdate(GameLogicContext gameContext, float deltaTime)
        {
            OnBuffExecuteSafe(gameContext, (buff, ownerInstanceId, context) =>
            {
                buff.OnBuffUpdate(context, ownerInstanceId, deltaTime);

            });
        }

        /// <summary>
        /// Passes cookSec through every qualifying buff in the order GetAllUnitsWithBuff returns
        /// them. If the first buff turns an input of 10 into 8, the second buff receives 8, not 10.
        /// With no qualifying units, cookSec comes back unchanged.
        /// </summary>
        public static SkyNum OnBuffPreCalCookTime(GameLogicContext context, SkyNum cookSec)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                // Only SpecialUnitData templates with a non-empty buffId take part. Other
                // templates are skipped even if they carry a buff id.
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                
                // Reassigning cookSec here is what makes the buff effects stack. Without it, each
                // buff would see only the original time, and only the last buff's result would be
                // lost.
                cookSec = buff.OnBuffPreGetCookTime(context, buffUnit.instanceId, cookSec);
            }
            return cookSec;
        }

        /// <summary>
        /// Returns nothing. Buffs act only through the objects passed in, such as adding entries to
        /// bonusRewards alongside baseReward.
        /// </summary>
        public static void OnBuffTreasureHuntDigGetBonus(
            GameLogicContext context, 
            global::LootData.Chest baseReward, 
            List<global::LootData.Chest> bonusRewards
        ) {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);

                buff.OnBuffTreasureHuntDigGetBonus(context, buffUnit.instanceId, baseReward, bonusRewards);
            }
        }

        /// <summary>
        /// Runs the same chain as OnBuffPreCalCookTime, with an integer bonus for the given
        /// breadId. For example, a starting curBonus of 0 that the first buff raises to 1 reaches
        /// the next buff as 1. With no buffs, the input bonus is returned.
        /// </summary>
        public static int OnBuffBakeGetBonus(GameLogicContext context, string breadId, int curBonus)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                
                curBonus = buff.OnBuffBakeGetBonus(context, buffUnit.instanceId, breadId, curBonus);
            }
            return curBonus;
        }

        /// <summary>
        /// Tells each SpecialUnitData buff that a grow pot item was claimed from decorSlotId. The
        /// call goes to the buff's OnBuffClaimGrowPot hook.
        /// </summary>
        public static void OnBuffClaimGrowPotItem(GameLogicContext context, global::LootData.Chest item, string decorSlotId)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                buff.OnBuffClaimGrowPot(context, buffUnit.instanceId, item, decorSlotId);
            }
        }

        /// <summary>
        /// Works like OnBuffClaimGrowPotItem but for maker claims, calling OnBuffClaimMaker on each
        /// qualifying buff.
        /// </summary>
        public static void OnBuffClaimMakerItem(GameLogicContext context, global::LootData.Chest item, string decorSlotId)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                buff.OnBuffClaimMaker(context, buffUnit.instanceId, item, decorSlotId);
            }
        }

        /// <summary>
        /// Chains curBonus through each qualifying buff for the hatched fairyId, the same way
        /// OnBuffBakeGetBonus does, and returns the final value.
        /// </summary>
        public static int OnBuffHatchEggGetBonus(GameLogicContext context, string fairyId, int curBonus)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                
                curBonus = buff.OnBuffHatchEggGetBonus(context, buffUnit.instanceId, fairyId, curBonus);
            }
            return curBonus;
        }

        /// <summary>
        /// Unlike the SpecialUnitData-only hooks, this one accepts any template with a non-empty
        /// buffId. The payer, placement and item list go to each buff unchanged.
        /// </summary>
        public static void OnBuffPay(GameLogicContext context, Unit payer, string placementId, List<Item> items)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || string.IsNullOrEmpty(unitData.buffId)) continue;
                var buff = BuffLibrary.GetBuffById(unitData.buffId);
                buff.OnBuffPay(context, buffUnit.instanceId, payer, placementId, items);
            }
        }

        /// <summary>
        /// Filters only on buffId, like OnBuffPay. Calls each buff's OnBuffCafeFoodOrder with the
        /// unit that ordered and the cafe recipe id.
        /// </summary>
        public static void OnBuffCafeOrderFood(GameLogicContext context, Unit orderingUnit, string cafeRecipeId)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || string.IsNullOrEmpty(unitData.buffId)) continue;
                var buff = BuffLibrary.GetBuffById(unitData.buffId);
                
                buff.OnBuffCafeFoodOrder(context, buffUnit.instanceId, orderingUnit, cafeRecipeId);
            }
        }

        /// <summary>
        /// Limited to SpecialUnitData templates. Tells each buff which unit camped.
        /// </summary>
        public static void OnBuffCamp(GameLogicContext context, Unit camper)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                
                buff.OnBuffCamp(context, buffUnit.instanceId, camper);
            }
        }

        /// <summary>
        /// Sends an ad-watched notice to each SpecialUnitData buff. This loop does not involve the
        /// promoter queries above.
        /// </summary>
        public static void OnBuffWatchedAd(GameLogicContext context)
        {
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                
                buff.OnBuffWatchAd(context, buffUnit.instanceId);
            }
        }

        /// <summary>
        /// Handle buff effects when an item is picked up
        /// </summary>
        public static void OnBuffItemPickedUp(GameLogicContext context, Item item)
        {
            // Buffs of SpecialUnitData templates run first. The live event sees the pickup only
            // after all of them.
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || !(unitData is SpecialUnitData) || 
                    string.IsNullOrEmpty(((SpecialUnitData)unitData).buffId)) continue;
                
                var buff = BuffLibrary.GetBuffById(((SpecialUnitData)unitData).buffId);
                
                buff.OnBuffItemPickedUp(context, buffUnit.instanceId, item);
            }

            // handle live event
            if (context.game.liveEventManager.liveEventSeasonData?.IsActive() ?? false)
            {
                // The event definition comes from the manager's current liveEventId. Its eventType
                // picks the controller that handles the pickup.
                var eventDef = Template.LiveEventDefData.GetById(context.game.liveEventManager.liveEventId);
                SkyLiveEventController.GetControllerByEventType(eventDef.eventType)
                        .OnLiveEventItemPickedUp(context, item);
            }
        }

        /// <summary>
        /// Handle buff effects when a unit exits a room
        /// </summary>
        public static void OnBuffUnitExited(GameLogicContext context, Unit exitedUnit, string roomId)
        {
            // Accepts any template with a buffId. The buff hook takes roomId before the unit, the
            // reverse of this method's parameter order.
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || string.IsNullOrEmpty(unitData.buffId)) continue;
                var buff = BuffLibrary.GetBuffById(unitData.buffId);
                
                buff.OnBuffUnitExitRoom(context, buffUnit.instanceId, roomId, exitedUnit);
            }
        }

        /// <summary>
        /// Handle buff effects when a unit enters a room
        /// </summary>
        public static void OnBuffUnitEntered(GameLogicContext context, Unit enteredUnit, string roomId)
        {
            // Mirrors OnBuffUnitExited, with the same argument reordering, calling the enter-room
            // hook of each buff.
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || string.IsNullOrEmpty(unitData.buffId)) continue;
                var buff = BuffLibrary.GetBuffById(unitData.buffId);
                
                buff.OnBuffUnitEnterRoom(context, buffUnit.instanceId, roomId, enteredUnit);
            }
        }

        /// <summary>
        /// Handle buff effects when a skin is unlocked
        /// </summary>
        public static void OnBuffUnlockSkin(GameLogicContext context, string skinId)
        {
            // Filters only on a non-empty buffId and passes the unlocked skinId to each buff.
            var allBuffUnits = context.game.GetAllUnitsWithBuff();
            foreach (var buffUnit in allBuffUnits)
            {
                var unitData = UnitData.GetUnitById(buffUnit.templateId);
                if (unitData == null || string.IsNullOrEmpty(unitData.buffId)) continue;
                var buff = BuffLibrary.GetBuffById(unitData.buffId);
                
                buff.OnBuffUnlockSkin(context, buffUnit.instanceId, skinId);
            }
        }
    }
}
