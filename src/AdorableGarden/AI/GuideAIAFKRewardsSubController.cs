/*
 * Shows the idle-earnings claim overlay when the AFK garden sub-controller holds cached gold above
 * zero. The trigger check and the execution both read that same cached gold. If the gold is no
 * longer above zero when the guide runs, it ends without opening anything. Otherwise it waits for
 * every other overlay to close, opens the claim view with the cached seconds and gold, and yields
 * each frame until the view is closed.
 */
using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIAFKRewardsSubController : GuideAIPopupSubController
    {
        public override string GetGuideId()
        {
            return "AFKRewards";
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            return gardenContext.Ai.GetAISubController<AFKGardenAISubController>().cachedAfkGold > IdleNum.zero;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            var subController = gardenContext.Ai.GetAISubController<AFKGardenAISubController>();
            // The trigger test ran before this coroutine started, so the gold is checked again
            // before any view is built.
            if (subController.cachedAfkGold <= IdleNum.zero)
            {
                yield break;
            }

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            yield return overlaySubView.WaitForAllOverlayClosed();

            var afkClaimSk = new SkyAssetPrefab(AssetLoadType.RuntimeResources, "meta/afkrewards/prefabs", "AfkRewardClaimView");
            var afkClaimView = overlaySubView.Create<AfkRewardsClaimView>(afkClaimSk);
            afkClaimView.Initialize(gardenContext.Game, gardenContext.View, subController.cachedAfkSec,
                subController.cachedAfkGold);
            overlaySubView.Open(afkClaimView);
            // A null view counts as closed, so a failed creation cannot keep this loop waiting.
            while (afkClaimView?.IsOpen ?? false)
            {
                yield return null;
            }
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
        }
    }
}
