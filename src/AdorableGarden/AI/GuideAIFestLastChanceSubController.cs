/*
 * Opens the festival view for the stored festival event once that event's definition reports it is
 * no longer active. The trigger also requires the garden view to be displayed and no overlay to be
 * open. Execution creates the festival controller for the event type and raises the view's
 * festival-open event. It then waits for an overlay to appear and for all overlays to close, and
 * only after that initializes the festival house AI sub-controller to the current event.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIFestLastChanceSubController : GuideAIPopupSubController
    {
        public override string GetGuideId()
        {
            return "FestLastChance";
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            // An empty event id means no festival is stored. A definition that cannot be found
            // also blocks the trigger.
            if (string.IsNullOrEmpty(gardenContext.Game.festivalManager.eventId))
                return false;

            var festDef = FestivalDef.GetById(gardenContext.Game.festivalManager.eventId);
            if (festDef == null)
                return false;
            if (festDef.IsActive())
                return false;
            if (!gardenContext.View.IsViewDisplayed)
                return false;

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            if (overlaySubView.GetOpenedOverlayCount() > 0)
                return false;

            return true;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            var festDef = FestivalDef.GetById(gardenContext.Game.festivalManager.eventId);
            // Only thing is create fest controller
            FestivalController.GetFestivalController(festDef.eventType);

            var festEvent = gardenContext.View.ViewEventFestivalEventViewOpen;
            if (festEvent != null)
                festEvent(EventDataPool.instance.GetViewEventFestivalEventViewOpenData(true));

            // wait for the festival view to open
            while (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0)
            {
                yield return null;
            }

            // The wait has two phases. The first loop passes once any overlay is open and this one
            // once none are, so the house AI setup below runs only after that overlay stack has
            // drained.
            while (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() != 0)
            {
                yield return null;
            }

            //initialize House AI only after the festival window closes.
            //the House AI visuals must stay hidden while the fest window is still in front.
            var festivalHouseAI = houseContext.Ai.GetAISubController<FestivalHouseAISubController>();
            FestivalHouseAISubControllerExt.InitializeToCurEvent(festivalHouseAI, houseContext, true);
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
        }
    }
}
