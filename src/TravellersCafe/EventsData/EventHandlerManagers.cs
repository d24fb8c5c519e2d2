using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// Runs the game logic for a model event (the game's own manager picks the handler).
    /// </summary>
    public abstract class ModelEventAIHandlerManager
    {
        public abstract void Execute(GameLogicContext context, EventData eventData);
    }

    /// <summary>
    /// Runs the game logic for a view event (a tap, a request from a dialog ...).
    /// </summary>
    public abstract class ViewEventAIHandlerManager
    {
        public abstract void Execute(GameLogicContext context, EventData eventData);
    }

    /// <summary>
    /// Plays a model event on the view (a coroutine).
    /// </summary>
    public abstract class ModelEventViewHandlerManager
    {
        public abstract IEnumerator Play(CoreGameView coreGameView, CoreGame coreGame, EventData eventData);
    }
}
