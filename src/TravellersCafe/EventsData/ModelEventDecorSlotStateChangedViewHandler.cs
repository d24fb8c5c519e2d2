/*
 * Forwards a decor slot state change to every component of that slot's view, and each component's
 * controller runs its own coroutine with the old and new states. All coroutines are started on the
 * game view first and only then awaited one after another. They therefore run side by side, and
 * the handler finishes when the slowest one does.
 */
using System.Collections.Generic;
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using System.Collections;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventDecorSlotStateChangedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            if (eventData == null)
            {
                yield break;
            }

            // casting
            ModelEventDecorSlotStateChangedData myEventData = eventData as ModelEventDecorSlotStateChangedData;

            // find decorSlotView
            DecorView decorView = coreGameView.GetDecorSlotView(myEventData.decorSlotId);

            List<Coroutine> coroutines = new List<Coroutine>();

            // Null components are skipped; a component with no controller is logged as an error
            // and skipped, so one missing controller does not stop the others.
            foreach (DecorViewComp comp in decorView.comps)
            {
                if(comp != null)
                {
                    var decorViewCompController = DecorViewCompController.GetDecorViewCompController(comp);
    
                    if (decorViewCompController == null)
                    {
                        SkyDebug.LogError($"[{nameof(ModelEventDecorSlotStateChangedViewHandler)}].{nameof(PlayInternal)} failed to find unitView controller: {comp.GetType()}");
                    }
                    else
                    {
                        SkyDebug.Log($"[{nameof(ModelEventDecorSlotStateChangedViewHandler)}].{nameof(PlayInternal)} Starting Coroutine for {comp.GetType()}");
                        // The coroutine is started on coreGameView, so Unity runs it on that
                        // MonoBehaviour independently of this enumerator; it is only collected
                        // here so that it can be awaited.
                        coroutines.Add(
                            coreGameView.StartCoroutine(
                                decorViewCompController.OnDecorSlotStateChanged(
                                        coreGame,
                                        coreGameView, 
                                        decorView,
                                        comp,
                                        myEventData.decorStateOld,
                                        myEventData.decorStateNew)));
                    }
                }
            }

            // wait for coroutines to complete
            for (int i = 0; i < coroutines.Count; i++)
            {
                SkyDebug.Log($"[{nameof(ModelEventDecorSlotStateChangedViewHandler)}].{nameof(PlayInternal)} Yielding Coroutine Index: {i} Start");
                Coroutine coroutine = coroutines[i];
                if (coroutine != null)
                {
                    // Waiting in list order does not add up the durations, because the later
                    // coroutines have been running the whole time; with durations of 2s and 1s the
                    // loop still ends after about 2s.
                    yield return coroutine;
                }
                SkyDebug.Log($"[{nameof(ModelEventDecorSlotStateChangedViewHandler)}].{nameof(PlayInternal)} Yielding Coroutine Index: {i} End");
            }
        }
    }
}
