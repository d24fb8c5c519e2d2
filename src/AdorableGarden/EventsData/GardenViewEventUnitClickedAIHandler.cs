/*
 * Sets the clicked flag on a unit whose current state accepts clicks. The flag is the only change
 * made here.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;

    public class GardenViewEventUnitClickedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventUnitClickedData)myEventData;
            SkyDebug.Log($"[GardenViewEventUnitClickedAIHandler].ExecuteInternal unitInstanceId: ${eventData.unitInstanceId}");

            var unit = context.Game.GetUnit(eventData.unitInstanceId);
            // An instance id with no matching unit logs a warning and returns without touching
            // anything.
            if (unit == null)
            {
                SkyDebug.LogWarning("[GardenViewEventUnitClickedAIHandler].ExecuteInternal could not find unit: " + eventData.unitInstanceId);
                return;
            }

            // A unit with no state, or in any state other than UnitStateClickable, ignores the
            // click.
            if (unit.unitState != null && unit.unitState is UnitStateClickable clickable)
            {
                clickable.isClicked = true;
            }
        }
    }
}
