/*
 * Claims the next skip-it pass reward through the garden context whenever one is claimable and the
 * front overlay is not a chest-opening view. OnDone records nothing, so the guide can fire each
 * time another claim becomes available.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;
using System.Collections;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAISkipItPassSubController : GuideAISubController
    {
        public const string PERK_ID = "PermaSkipItPassSharedPerkTemplate";
        public const string PERK_START_AT = "CLAIM_START_AT";
        public const string PERK_NEXT_CLAIM_AT = "NEXT_CLAIM_AT";

        public override string GetGuideId()
        {
            return "SkipItPass";
        }

        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            gardenContext.Ai.GetAISubController<AFKGardenAISubController>();
            if (gardenContext.IsCanClaimNext() == false)
            {
                return false;
            }

            var activeOverlay = MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay();
            // A null front overlay, or an overlay of any other type, allows the claim. Only a
            // UIChestOpeningView in front holds it back.
            return (activeOverlay == null || !(activeOverlay is UIChestOpeningView)) ? true : false;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            gardenContext.ClaimNext();
            // Yields one frame after claiming before the guide ends.
            yield return null;
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
        }

    }
}
