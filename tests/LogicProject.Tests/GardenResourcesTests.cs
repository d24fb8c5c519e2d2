using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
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

        [Fact]
        public void ThePetIntroPointsAtThePetHudButtonAndItsTapOpensTheIncubator()
        {
            string output = StartTests.Run(() =>
            {
                new GameObject("MetaManager").AddComponent<MetaManager>();
                GardenLogicContext context = new GameObject("GardenGameManager").AddComponent<GardenGameManager>().context;
                context.Game.guideManager.completedGuideIds.AddRange(GuideAISubController.controllers.ConvertAll(guide => guide.GetGuideId()));
                EngineLoop.RunFrame(1f / 30f);
                long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                UnitTemplate.Register(new PetUnitTemplate { templateId = "PetIntroPet" });
                PetEventDef.Register(new PetEventDef { templateId = "PetIntroEvent", type = PetEventType.Generic, petTemplateId = "PetIntroPet", startAt = now, endAt = now + 3600 });
                context.Game.SetPlayerStat(PlayerStat.MainChapter, 2);
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                for (int frame = 0; frame < 30; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                        tutorial.SpeechDialog.MoveToNext();
                }
                PetHudButton petButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<PetHudButton>();
                Assert.Equal(petButton.button.gameObject, tutorial.HandPointerTarget.gameObject);

                petButton.button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.IsType<UIPetIncubatorView>(MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay());
                Assert.Equal("Guide/PetEvent/B_Pet", tutorial.SpeechDialog.dialogText.text);
                Assert.Equal(3, context.Game.petEventManager.resourceManager.Get(SpecType.PetFood).RoundToInt());
            });
            Assert.DoesNotContain("Exception", output);
        }
    }
}
