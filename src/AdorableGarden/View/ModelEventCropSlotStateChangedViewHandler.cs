/*
 * Handles a crop slot state change by finishing at once, without touching the view or reading the
 * event.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System.Collections;

namespace Miraren.AdorableGarden.View
{
    public class ModelEventCropSlotStateChangedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
        {
            yield break;
        }
    }
}
