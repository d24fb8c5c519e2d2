/*
 * Starts a promoter staff's auto-promote after checking that the promoter exists, isn't already
 * auto-promoting, and is past its cooldown by server time; any failed check throws a
 * UnityException instead of returning. The IAP handler checks the cost before these steps and only
 * consumes it after they pass and the auto-promote has started.
 */
namespace Miraren.TravellersCafe.EventsData
{
    using System;
    using Miraren.TravellersCafe.AI;
    using Miraren.TravellersCafe.Buff;
    using Miraren.TravellersCafe.Core;
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.Template;
    using Miraren.UI;
    using UnityEngine;
    using SkyDebug = global::SkyDebug;

    // ---

    // ViewEvent handlers

    public abstract class ViewEventStaffAutoPromoteAIHandler : ViewEventAIHandler
    {
        /// <summary>
        /// Shared checks and start for subclasses; throwing on failure means the caller's later
        /// steps, such as consuming a cost, never run.
        /// </summary>
        protected void ExecuteInternalAutoPromote(GameLogicContext context)
        {
            CoreGame game = context.game;
            SkyDebug.Log($"[{nameof(CoreGameAI)}].{nameof(ViewEventStaffWatchAdToPromoteAIHandler)}");

            Staff staff = game.staffManager.Get("PromoterStaffUnitData");
            if (staff == null)
            {
                throw new UnityException($"{nameof(ViewEventStaffWatchAdToPromoteAIHandler)}.{nameof(ExecuteInternal)} Promoter is not yet unlocked");
            }

            StaffUnitData staffUnitData = UnitData.GetUnitById(staff.staffId) as StaffUnitData;
            BuffPromoter promoterBuff = BuffLibrary.GetBuffById(staffUnitData.buffId) as BuffPromoter;
            // A positive number of seconds left means an ad-driven auto-promote is still running,
            // so starting another is refused.
            if (promoterBuff.GetWatchAdAutoPromoteSecLeft(staff) > 0)
            {
                throw new UnityException($"{nameof(ViewEventStaffWatchAdToPromoteAIHandler)}.{nameof(ExecuteInternal)} Already auto promoting with ads");
            }

            // Is still on CD?
            DateTimeOffset nextPromoteTime = promoterBuff.GetWatchAdAutoPromoteCDUnix(staff);
            // The request is refused while nextPromoteTime is later than server UTC time; at
            // exactly equal times it goes ahead.
            if (nextPromoteTime > ServerTimeSubManager.serverTimeUtc)
            {
                throw new UnityException($"{nameof(ViewEventStaffWatchAdToPromoteAIHandler)}.{nameof(ExecuteInternal)} Is still on CD: {nextPromoteTime} vs {ServerTimeSubManager.serverTimeUtc}");
            }

            promoterBuff.StartAutoPromote(game, staff);
        }
    }

    public class ViewEventStaffIAPToPromoteAIHandler : ViewEventStaffAutoPromoteAIHandler
    {
        /// <summary>
        /// Checks affordability first, then runs the shared checks, and consumes the cost last, so
        /// an exception from the shared checks leaves the player's currency untouched.
        /// </summary>
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            LootData.Chest cost = Miraren.TravellersCafe.AI.PromoteSubControllerExtension.GetIAPAutoPromoteCost();
            if (!context.game.IsHaveEnough(cost))
            {
                throw new UnityException($"[{nameof(ViewEventStaffIAPToPromoteAIHandler)}].{nameof(ExecuteInternal)} insufficient cost: {cost}");
            }
            ExecuteInternalAutoPromote(context);
            context.game.ConsumeCost(cost);
        }
    }

    // ---
}
