/*
 * Plays the view side of a model event as a coroutine. It finds the handler registered for the
 * event data and, if none exists, logs the data type and ends at once. Otherwise it runs the
 * handler's Play on the view and waits for it to finish.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventViewHandlerManagerCore : ModelEventViewHandlerManager
    {
        public override IEnumerator Play(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventViewHandler handler = ModelEventViewHandler.GetModelEventViewHandler(eventData);
            if (handler == null)
            {
                SkyDebug.LogError("Failed to find handler for: " + eventData.GetType());
                yield break;
            }
            yield return coreGameView.StartCoroutine(handler.Play(coreGameView, coreGame, eventData));
        }
    }
}
