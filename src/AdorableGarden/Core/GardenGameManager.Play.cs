using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        bool isPlayViewEventsDispatched;

        /// <summary>
        /// Once the garden is built (Awake), the view knows its model and its play view events (quests, boosts, offline gold, the
        /// investor, floors, upgrades, perks, heart level) go to the garden's view-event handlers, once.
        /// </summary>
        void OnEnable()
        {
            if (isPlayViewEventsDispatched || context == null)
            {
                return;
            }
            isPlayViewEventsDispatched = true;
            context.View.gameModel = context.Game;
            context.View.DispatchPlayViewEventsTo(eventData => GardenViewEventAIHandler.GetAndExecute(context, eventData));
        }
    }
}
