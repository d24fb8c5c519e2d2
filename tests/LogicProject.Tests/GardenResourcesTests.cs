using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenResourcesTests
    {
        [Fact]
        public void APetHudTapBeforePetsUnlockShowsTheUnlockTextAndOpensNoIncubator()
        {
            string output = StartTests.Run(() =>
            {
                new GameObject("MetaManager").AddComponent<MetaManager>();
                GardenLogicContext context = new GameObject("GardenGameManager").AddComponent<GardenGameManager>().context;
                context.Game.guideManager.completedGuideIds.AddRange(GuideAISubController.controllers.ConvertAll(guide => guide.GetGuideId()));
                EngineLoop.RunFrame(1f / 30f);
                PetHudButton petButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<PetHudButton>();

                petButton.button.onClick.Invoke();
                Assert.True(MetaManager.instance.view.GetSubView<SystemTextSubView>().IsShowing());
                Assert.Null(MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIPetIncubatorView>());
            });
            Assert.DoesNotContain("Exception", output);
        }
    }
}
