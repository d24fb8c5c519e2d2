using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenMetaTests
    {
        const long Day = 86400;

        static GardenLogicContext StartGarden()
        {
            new GameObject("MetaManager").AddComponent<global::Miraren.MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            EngineLoop.RunFrame(1f / 30f);
            return manager.context;
        }

        [Fact]
        public void AG_30_ChargeEveryThirdStreakDayAndRepairResumesPastTheBreak()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                DailyStreakGardenAISubController streak = context.Ai.GetAISubController<DailyStreakGardenAISubController>();
                DailyStreakManager manager = context.Game.dailyStreakManager;
                long today = DailyStreakGardenAISubControllerExt.GetTodayDayStart();
                Assert.Equal(1, manager.curStreakDay);

                List<int> charges = new List<int>();
                foreach (int run in new[] { 2, 3, 5 })
                {
                    manager.curStreakDay = run;
                    manager.daysWithoutBreak = run;
                    manager.repairCharges = 0;
                    manager.lastOpenDayStart = today - Day;
                    streak.ResolveDayRollOver(context);
                    charges.Add(manager.repairCharges);
                }
                Assert.Equal(new[] { 1, 0, 1 }, charges);

                manager.curStreakDay = 7;
                manager.lastOpenDayStart = today - 3 * Day;
                streak.ResolveDayRollOver(context);
                Assert.Equal(7, DailyStreakGardenAISubControllerExt.GetBrokenFromStreakDay(manager));
                Assert.True(streak.RepairWithCharge(context));
                Assert.Equal(8, manager.curStreakDay);
                Assert.Equal(today, manager.lastOpenDayStart);
                Assert.Equal(0, manager.repairCharges);
            });
        }
    
        [Fact]
        public void AG_43_PlayShowsOnlyTheTaggedEmotion()
        {
            DialogEmotionsController controller = new GameObject("Emotions").AddComponent<DialogEmotionsController>();
            foreach (DialogEmotions emotion in new[] { DialogEmotions.Happy, DialogEmotions.Sad, DialogEmotions.Happy })
            {
                DialogEmotionTag tag = new GameObject(emotion.ToString()).AddComponent<DialogEmotionTag>();
                tag.emotion = emotion;
                tag.transform.SetParent(controller.transform, false);
                controller.emotions.Add(tag);
            }

            controller.Play(DialogEmotions.Happy);
            Assert.Equal(new[] { true, false, true }, controller.emotions.ConvertAll(e => e.gameObject.activeSelf));
            controller.Play(DialogEmotions.Cry);
            Assert.All(controller.emotions, e => Assert.False(e.gameObject.activeSelf));
        }

        [Fact]
        public void AG_32_NameChangeSendsTheCleanedNameAndRefusesShortOnes()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                context.Game.auxNameManager.name = "Rose";
                context.Game.auxNameManager.nameChangeCredits = 1;
                UINameChangeDialog dialog = new GameObject("UINameChangeDialog").AddComponent<UINameChangeDialog>();
                dialog.inputField = dialog.gameObject.AddComponent<TMP_InputField>();
                dialog.creditsText = new GameObject("Credits").AddComponent<TextMeshProUGUI>();
                dialog.warningText = new GameObject("Warning").AddComponent<TextMeshProUGUI>();
                dialog.confirmButton = new GameObject("Confirm").AddComponent<UIButton>();
                List<string> sent = new List<string>();
                context.View.ViewEventNameChangeRequested += data => sent.Add(data.newName);
                dialog.Initialize(context.Game, context.View);

                dialog.inputField.text = "a b";
                dialog.OnInputChanged(dialog.inputField.text);
                Assert.Equal(ButtonState.Disabled, dialog.confirmButton.buttonState);
                Assert.True(dialog.warningText.gameObject.activeSelf);
                dialog.OnConfirmButtonClick();

                dialog.inputField.text = "  Rose   Bud ";
                dialog.OnInputChanged(dialog.inputField.text);
                Assert.Equal(ButtonState.Normal, dialog.confirmButton.buttonState);
                dialog.OnConfirmButtonClick();
                Assert.Equal(new[] { "Rose Bud" }, sent);
            });
        }
}
}
