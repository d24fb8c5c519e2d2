/*
 * Refreshes the guided task button once overlays are gone. It shows a full highlight when progress
 * has reached the task's max and a small one otherwise.
 */
using System.Collections;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventGuidedTaskProgressViewHandler : ModelEventViewHandler
    {
        /// <summary>
        /// Counts calls on this handler instance; each call keeps its own number so that only the
        /// latest waiting call goes on.
        /// </summary>
        private int handlerId;

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var myHandlerId = ++handlerId;
            while (MonoBehaviourSingleton<Miraren.UI.MetaUI.UIOverlayController>.instance.GetFrontOverlay() != null)
            {
                yield return null;
            }

            // If calls 1 and 2 both start while an overlay is open, call 1 sees handlerId 2 when
            // it wakes and quits, leaving the refresh to call 2.
            if (myHandlerId != handlerId)
            {
                yield break;
            }

            var myEventData = eventData as ModelEventGuidedTaskProgressData;
            var subView = coreGameView.GetSubView<HeadsUpDisplaySubView>();
            GuidedTaskButtonViewController.OnRefresh(coreGame, coreGameView, subView.guidedTaskButton);
            if (myEventData.newProgress >= myEventData.guidedTask.maxProgress)
            {
                GuidedTaskButtonViewController.ShowHighlight(coreGame, coreGameView, subView.guidedTaskButton);
            }
            else
            {
                GuidedTaskButtonViewController.ShowSmallHighlight(coreGame, coreGameView, subView.guidedTaskButton);
            }
        }
    }
}
