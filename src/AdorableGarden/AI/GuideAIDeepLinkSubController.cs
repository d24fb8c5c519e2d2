/*
 * Handles a deep link held on MetaManager. The guide triggers only when the link is non-empty and
 * no overlay is open. The coroutine passes the link to
 * DeepLinkGardenGameAISubController.ProcessDeepLink and waits for it, reading the link again at
 * run time rather than keeping it from the trigger check.
 */
namespace Miraren.AdorableGarden.AI
{
    public class GuideAIDeepLinkSubController : GuideAISubController
    {
        public override string GetGuideId() { return "GuideAIDeepLink"; }

        public override bool IsTrigger(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (string.IsNullOrEmpty(MetaManager.instance.deepLink)) return false;

            var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
            if (overlaySubView.GetOpenedOverlayCount() > 0) return false;
            
            return true;
        }

        public override System.Collections.IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            var controller = coreContext.Ai.GetAISubController<DeepLinkGardenGameAISubController>();
            yield return controller.ProcessDeepLink(coreContext, MetaManager.instance.deepLink);
        }


        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext) {}
    }
}
