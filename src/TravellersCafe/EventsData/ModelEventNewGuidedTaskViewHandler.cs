/*
 * Once no overlay is in front, initializes the guided task button with the newly given task and
 * shows its small highlight.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventNewGuidedTaskViewHandler : ModelEventViewHandler
    {
        /// <summary>
        /// Each call takes the next number. A call that wakes to find a larger number exits,
        /// because a newer call is pending, so only the latest task initializes the button.
        /// </summary>
        private int handlerId;

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var myHandlerId = ++handlerId;
            while (MonoBehaviourSingleton<Miraren.UI.MetaUI.UIOverlayController>.instance.GetFrontOverlay() != null)
            {
                yield return null;
            }
            if (myHandlerId != handlerId)
            {
                yield break;
            }
            var myEventData = eventData as ModelEventNewGuidedTaskData;
            var subView = coreGameView.GetSubView<HeadsUpDisplaySubView>();
            subView.guidedTaskButton.Initialize(coreGame, coreGameView, myEventData.guidedTask);
            GuidedTaskButtonViewController.ShowSmallHighlight(coreGame, coreGameView, subView.guidedTaskButton);
        }
    }
}
