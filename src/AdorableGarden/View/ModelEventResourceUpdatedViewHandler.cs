/*
 * Logs a resource change as its spec type followed by the old and new values joined by "=>", and
 * makes no change to the view.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class ModelEventResourceUpdatedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGame game, CoreGameView gameView, EventData eventData)
        {
            var modelEventResourceUpdatedData = eventData as ModelEventResourceUpdatedData;
            SkyDebug.Log(
                $"[ModelEventResourceUpdatedViewHandler].PlayInternal {modelEventResourceUpdatedData.specType} {modelEventResourceUpdatedData.oldValue} => {modelEventResourceUpdatedData.newValue} ");
            yield break;
        }
    }
}
