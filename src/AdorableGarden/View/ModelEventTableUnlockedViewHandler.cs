/*
 * Accepts a table-unlocked event and ends at once, without touching the view or reading the event.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class ModelEventTableUnlockedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGame game, CoreGameView gameView, EventData eventData)
        {
            yield break;
        }
    }
}
