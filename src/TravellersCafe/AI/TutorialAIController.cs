/*
 * Runs the tutorial queue from the per-frame update. OnUpdate starts at most one TutorialMonitor
 * coroutine on the view. The monitor picks the first registered sub-controller whose IsTrigger
 * passes, runs its ExecuteTutorial to the end, calls OnDone and forces a save check, then scans
 * again. The tutorialCoroutine field on TutorialAI guards against a second monitor, and the
 * completion callback clears it. The monitor exits once no sub-controller triggers or a tutorial
 * lock is held.
 */
using Miraren.Account;
using I2.Loc;
using System.Collections;
using Miraren;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public static class TutorialAIController
    {
        static float toNextDebug = 0;
        public static void OnUpdate(GameLogicContext context, TutorialAI tutorialAI)
        {
            // A non-null handle means a monitor is still looping, and that monitor picks up newly
            // triggered tutorials itself.
            if (tutorialAI.tutorialCoroutine != null) return;
            if (tutorialAI.IsHaveTutorialLock()) return;

            // No monitor is started while the game state manager reports that it is loading.
            if (BattlePop.GameStateManagement.GameStateManager.instance.isLoading)
                return;

            // The callback clears the handle when the monitor exits, so a later OnUpdate can start
            // a new one once something triggers.
            tutorialAI.tutorialCoroutine = context.view.StartCoroutine(TutorialMonitor(context, tutorialAI, () =>
            {
                tutorialAI.tutorialCoroutine = null;
            }));
        }

        public static IEnumerator TutorialMonitor(GameLogicContext context, TutorialAI tutorialAI, System.Action onDone)
        {
            while (true)
            {
                TutorialAISubController targetController = null;

                // The order of the controllers list sets priority: the first one whose IsTrigger
                // is true wins, even if later ones trigger too.
                for (int i = 0; i < TutorialAISubController.controllers.Count; ++i)
                {
                    var c = TutorialAISubController.controllers[i];

                    if (c.IsTrigger(context))
                    {
                        targetController = c;
                        break;
                    }
                }

                // The lock is checked again here because it may have been taken while the previous
                // tutorial ran; leaving through onDone clears the handle.
                if (targetController == null || tutorialAI.IsHaveTutorialLock())
                {
                    onDone();
                    yield break;
                }

                var playerDataSubManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();

                // The matching DecSaveLock with the same "Tutorial" key runs only after
                // ExecuteTutorial finishes.
                if (targetController.IsSaveLock())
                    playerDataSubManager.IncSaveLock("Tutorial");

                //log to server that this tutorial started
                var skyAnalytics = MetaManager.instance.GetSubManager<SkyAnalytics>();
                if (targetController.IsLogAnalytics())
                    skyAnalytics.ServerLogEvent("TUTORIAL_START_" + targetController.GetTutorialId(), 1);

                SkyDebug.LogWarning($"[TutorialAIController].TutorialMonitor Executing {targetController.GetTutorialId()}");
                // Yielding the enumerator runs the tutorial as a nested coroutine, and the monitor
                // resumes only when it ends.
                yield return targetController.ExecuteTutorial(context);
                targetController.OnDone(context);

                if (targetController.IsSaveLock())
                    playerDataSubManager.DecSaveLock("Tutorial");

                //make sure to save after tutorial is done
                playerDataSubManager.ForceUpdateCheck(true, true);

                // The loop rescans from the top, so finishing one tutorial can let the next one
                // trigger within the same monitor run.
                targetController = null;
            }
        }
    }
}
