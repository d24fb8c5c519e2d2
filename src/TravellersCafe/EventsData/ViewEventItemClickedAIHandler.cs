/*
 * Logs a click on an item with its instance and template ids, and warns when the event carries no
 * item. The click triggers no other action in this handler.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventItemClickedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventItemClickedData) myEventData;
            // The null-conditionals let this log run before the null check below.
            SkyDebug.Log($"[CoreGameAI].OnViewItemClicked itemInstanceId: ${eventData.item?.instanceId} with templateId: ${eventData.item?.templateId}");
            if (eventData.item == null)
            {
                SkyDebug.LogWarning("[CoreGameAI].OnViewItemClicked Item or Reward is null");
                return;
            }
        }
    }
}
