/*
 * Runs the shared auto-promote, then counts the use against the ad-promote allowance.
 */
using Miraren;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventStaffWatchAdToPromoteAIHandler : ViewEventStaffAutoPromoteAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            this.ExecuteInternalAutoPromote(context);

            // Records the use only when the allowance is positive.
            if (context.game.GetMaxAdsAutoPromoteCount() > 0)
            {
                context.game.OnAdsAutoPromote();
            }
        }
    }
}
