/*
 * Handles a unit click by notifying the unit's AI counterpart, then flagging a clickable unit
 * state as clicked.
 */
using Miraren;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventUnitClickedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            ViewEventUnitClickedData eventData = (ViewEventUnitClickedData)myEventData;

            CoreGame coreGame = context.game;

            SkyDebug.Log("[CoreGameAI].ViewEventUnitClickedAIHandler");

            // The AI unit may not exist, in which case only the state flag below is set.
            var aiUnit = context.ai.GetAIUnit(eventData.unit.instanceId);
            aiUnit?.OnViewEventUnitClicked(eventData);

            var unit = coreGame.GetUnitByInstanceId(eventData.unit.instanceId);
            // Only clickable states carry the flag; other states ignore the click.
            if (unit.unitState != null && unit.unitState is UnitStateClickable)
            {
                ((UnitStateClickable)unit.unitState).isClicked = true;
            }
        }
    }
}
