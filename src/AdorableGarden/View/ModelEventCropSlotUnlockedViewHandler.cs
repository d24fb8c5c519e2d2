/*
 * Handles a crop slot unlock by casting the data and reading its crop template id, then finishing
 * at once with no change to the view.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System.Collections;

namespace Miraren.AdorableGarden.View
{
    public class ModelEventCropSlotUnlockedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
        {
            var data = (ModelEventCropSlotUnlockedData)eventData;
            var id = data.cropTemplateId;
            yield break;
        }
    }
}
