/*
 * Shows a merge event's store one last time after that event is no longer the active one, then
 * points the house merge AI at the current event. IsTriggerWhenEnabled requires a stored event id
 * whose definition differs from MergeEventDef.GetActive(), with the garden shown and no overlay
 * open. ExecuteGuide opens the store, waits for it to appear and then for every overlay to close,
 * and calls LocalInitializeToCurEvent last.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIMergeLastChanceSubController : GuideAIPopupSubController
    {
        public override string GetGuideId()
        {
            return "MergeLastChance";
        }
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (string.IsNullOrEmpty(gardenContext.Game.mergeEventManager.eventId))
                return false;

            if (!houseContext.Game.IsMergeUnlocked()) return false;

            var lastEventConfig = MergeEventDef.GetById(gardenContext.Game.mergeEventManager.eventId);
            if (lastEventConfig == null) return false;

            // While the stored event is still the active one, the guide does not run.
            if (MergeEventDef.GetActive() == lastEventConfig) return false;

            if (!gardenContext.Game.IsUnlocked()) return false;

            if (!gardenContext.View.IsViewDisplayed)
                return false;

            if (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() > 0)
                return false;

            return true;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            var mergeConfig = MergeEventDef.GetById(gardenContext.Game.mergeEventManager.eventId);
            var mergeController = MergeEventController.GetMergeEventController(mergeConfig.eventType);

            ViewMergeUtil.OpenStoreView(houseContext.Game, houseContext.View, mergeConfig.id, true);

            //Open
            while (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0)
            {
                yield return null;
            }
            //Close
            while (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() != 0)
            {
                yield return null;
            }

            // Runs only after the player has closed every overlay.
            MergeHouseAISubControllerExt.LocalInitializeToCurEvent(houseContext, houseContext.Ai.GetAISubController<MergeHouseAISubController>(), true);
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
        }
    }
}
