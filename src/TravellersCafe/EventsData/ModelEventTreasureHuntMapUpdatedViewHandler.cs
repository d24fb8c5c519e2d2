/*
 * Refreshes the treasure hunt map with the event's map data when the treasure hunt overlay is
 * open. Otherwise it does nothing, and it finishes without waiting.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{

    public class ModelEventTreasureHuntMapUpdatedViewHandler : ModelEventViewHandler
    {

        public ModelEventTreasureHuntMapUpdatedViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventTreasureHuntMapUpdatedData castEd = eventData as ModelEventTreasureHuntMapUpdatedData;

            TreasureHuntOverlay refeshedOverlay = UIOverlayController.instance.GetOpenedOverlay<TreasureHuntOverlay>();
            // With the overlay closed the map data is not applied by this handler.
            if (refeshedOverlay != null)
            {
                TreasureHuntOverlayController.RefreshMap(refeshedOverlay, castEd.map);
            }

            yield break;
        }
    }
}
