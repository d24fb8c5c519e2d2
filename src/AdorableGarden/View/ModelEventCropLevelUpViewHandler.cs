/*
 * Handles a crop level-up event by casting its data and finishing at once, with no change to the
 * view.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System.Collections;

namespace Miraren.AdorableGarden.View
{
    public class ModelEventCropLevelUpViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
        {
            // The cast throws InvalidCastException if another event data type is passed in.
            ModelEventCropLevelUpData myEventData = (ModelEventCropLevelUpData)eventData;
            yield break;
        }
    }
}
