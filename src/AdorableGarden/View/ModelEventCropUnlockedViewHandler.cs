/*
 * Handles a crop unlock event by casting its data and finishing immediately; the view is left
 * unchanged.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System.Collections;

namespace Miraren.AdorableGarden.View
{
    public class ModelEventCropUnlockedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
        {
            ModelEventCropUnlockedData myEventData = (ModelEventCropUnlockedData)eventData;
            yield break;
        }
    }
}
