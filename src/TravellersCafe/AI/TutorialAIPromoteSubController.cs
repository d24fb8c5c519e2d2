/*
 * Runs the promote tutorial. After a promoter dialog, it highlights the promote button and has the
 * player tap it a number of times derived from the promote maximum and the current promote value.
 * A speech bubble counts down the remaining taps. While the tutorial runs, it listens for units
 * entering the game and speeds up one guest template. Once the taps are done, it removes that
 * listener and releases the input lock.
 */
using System;
using System.Collections;
using I2.Loc;
using System.Collections.Generic;

using DG.Tweening;
using FixMath.NET;

using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAIPromoteSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "Promote";

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId()
        {
            return "UnlockRecipe";
        }

        /// <summary>
        /// Called for each unit that enters while subscribed. Only units of the
        /// DownKittyGuestUnitData template get their move speed multiplied, by the speed value from
        /// TutorialAIUnlockRecipeSubController.
        /// </summary>
        private void OnModelEventUnitEntered(ModelEventUnitEnteredData eventData)
        {
            if (eventData.unit.templateId == "DownKittyGuestUnitData")
            {
                eventData.unit.movespeed.mul *= (Fix64)TutorialAIUnlockRecipeSubController.tutorialMoveSpeed.ToDouble();
            }
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            // Removing before adding keeps a single subscription if this tutorial runs again, so
            // the speed boost is not applied twice to one entering unit.
            context.game.ModelEventUnitEntered -= OnModelEventUnitEntered;
            context.game.ModelEventUnitEntered += OnModelEventUnitEntered;

            TutorialSubViewController.StartInputLock();
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Bottom, ScriptLocalization.Tutorial_Promote.Promoter01)
            ));
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "promoter_dialog");
            // The tap count is the promote maximum divided by GetPromoteValue, rounded. For
            // example, a maximum of 100 and a value of 30 give 3.33, so 3 taps.
            SkyNum tapsUntleThreshold = ((SkyNum)CoreGameSettings.GetSettings().promoteMaxValue / context.game.GetPromoteValue());
            int totalTapCount = tapsUntleThreshold.RoundToInt();

            HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            Func<MonoBehaviour> promoteButton = delegate()
            {
                return hudView.promoteButton.button;
            };
            SpeechBubble promoteSpeechBubble = TutorialSubViewController.DisplaySmallSpeechBubble(tutorialView, hudView.promoteButton.button.transform, 
                FloatMessage.ToMessages(-1, new StringParamLoc(ScriptLocalization.Tutorial_Promote.Guide02, totalTapCount)),
                new TutorialSubViewController.SpeechBubbleOptions
                {
                    followOffset = new Vector2(0f, 1.15f),
                    arrowDir = SpeechBubble.PointerDirection.Right
                }
            );
            // The bubble is made non-interruptable so it stays up across all the taps; this is
            // undone once it has been hidden.
            promoteSpeechBubble.SetIsInterruptable(false);
            TutorialSubViewController.DisplayHighlight(tutorialView, hudView.promoteButton.button.transform, new TutorialSubViewController.HighlightOptions
            {
                leftMargin = 5f,
                rightMargin = 5f,
                topMargin = 170f,
                botMargin = 50f

            });
            SkyDebug.Log("[TutorialAIPromoteSubController].ExecuteTutorial Starting Promote ");
            for (int count = 0; count < totalTapCount; count++)
            {
                SkyDebug.Log("[TutorialAIPromoteSubController].ExecuteTutorial Beginning Count: " + count);
                // Before each tap the bubble shows the taps still needed, so with 3 taps it reads
                // 3, 2, then 1.
                promoteSpeechBubble.SetMessageText(new StringParamLoc(ScriptLocalization.Tutorial_Promote.Guide02, totalTapCount - count));
                yield return TutorialSubViewController.Tap(context.view, tutorialView, promoteButton);
                SkyDebug.Log("[TutorialAIPromoteSubController].ExecuteTutorial Beginning Ending Count: " + count);

                // After the final tap the bubble is forced hidden, which the wait loop below needs
                // in order to finish.
                if(count == totalTapCount - 1)
                {
                    promoteSpeechBubble.ForceHide();
                    SkyDebug.Log("[TutorialAIPromoteSubController].ExecuteTutorial Hide Speech Bubble");
                }
            }
            SkyDebug.Log("[TutorialAIPromoteSubController].ExecuteTutorial Speech Bubble WaitUntilHidden");
            while (promoteSpeechBubble.isDisplayed)
            {
                yield return null;
            }
            SkyDebug.Log("[TutorialAIPromoteSubController].ExecuteTutorial Speech bubble is Hidden");
            promoteSpeechBubble.SetIsInterruptable(true);
            TutorialSubViewController.StopHighlight(tutorialView);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "multi_tap_complete");
            TutorialSubViewController.EndInputLock();
            // Stops boosting the guest's speed once the tutorial is over.
            context.game.ModelEventUnitEntered -= OnModelEventUnitEntered;
        }
    }
}
