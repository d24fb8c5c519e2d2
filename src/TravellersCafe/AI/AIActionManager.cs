using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Runs AI actions; the game's own manager finds each action's controller.
    /// </summary>
    public abstract class AIActionManager
    {
        public abstract void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Unit unit);

        public abstract void OnViewEventFoodRequestCompleted(AIAction action, ViewEventFoodRequestCompletedData eventData);

        public abstract void OnViewEventUnitClicked(AIAction action, ViewEventUnitClickedData eventData);
    }
}
