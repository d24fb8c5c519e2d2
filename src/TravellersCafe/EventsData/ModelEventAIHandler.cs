/*
 * Base for AI-side model event handlers: Execute raises the event's use count, runs the subclass's
 * ExecuteInternal, then lowers the count again.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData {
    public abstract class ModelEventAIHandler : EventHandler {
        public void Execute(GameLogicContext context, EventData eventData) {
            eventData.IncUseCount();
            this.ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        protected virtual void ExecuteInternal(GameLogicContext context, EventData eventData) {
        }
    }
}
