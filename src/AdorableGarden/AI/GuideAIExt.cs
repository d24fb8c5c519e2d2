/*
 * Runs guide sub-controllers one at a time from a single monitor coroutine. OnUpdate starts the
 * monitor only when none is running, no guide lock is held and no scene is loading. The monitor
 * clears guideCoroutine through its onDone callback when it stops. On each pass it picks the first
 * controller that triggers, steps through its ExecuteGuide, then calls OnDone, releases any save
 * lock and forces a save. It stops when nothing triggers, when a guide lock is held, or after a
 * guide throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIExt
    {
        public static void OnUpdate(GuideAI guideAI, GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext, float deltaTime)
        {
            // A non-null guideCoroutine is what keeps a second monitor from starting. Comparing
            // isLoading to true treats a missing scene manager as not loading.
            if (guideAI.guideCoroutine != null || guideAI.IsHaveGuideLock() || SkySceneManager.instance?.isLoading == true)
                return;

            guideAI.guideCoroutine = gardenContext.view.StartCoroutine(GuideMonitor(guideAI, gardenContext, yardContext,
                houseContext, GuideAISubController.controllers, () =>
                {
                    guideAI.guideCoroutine = null;
                }));
        }

        protected static IEnumerator GuideMonitor(GuideAI guideAI, GardenLogicContext gardenContext,
            YardLogicContext yardContext, HouseLogicContext houseContext,
            List<GuideAISubController> controllers, Action onDone)
        {
            while (true)
            {
                GuideAISubController targetController = null;
                // List order sets priority: the first controller whose IsTrigger returns true is
                // run, and later ones are not checked on that pass.
                for (int i = 0; i < controllers.Count; i++)
                {
                    var controller = controllers[i];
                    if (controller.IsTrigger(gardenContext, yardContext, houseContext))
                    {
                        targetController = controller;
                        break;
                    }
                }

                if (targetController == null || guideAI.IsHaveGuideLock())
                {
                    onDone();
                    yield break;
                }

                var playerDataSubManager = MetaManager.instance.GetSubManager<Account.PlayerDataSubManager>();
                var isSaveLock = targetController.IsSaveLock();
                // The save lock is counted under "Guide". The matching decrement below also runs
                // after a faulted guide, because exceptions are caught per step instead of
                // escaping the monitor.
                if (isSaveLock)
                {
                    playerDataSubManager.IncSaveLock("Guide");
                }

                SkyDebug.LogWarning($"[GuideAIExt].GuideMonitor Executing {targetController.GetGuideId()}");

                // Isolate a single guide's failure: if ExecuteGuide throws, the guide is still
                // finished and its save lock released, then the monitor stops and frees the
                // guide system instead of dying mid-guide.
                var guide = targetController.ExecuteGuide(gardenContext, yardContext, houseContext);
                var isFaulted = false;
                while (true)
                {
                    // C# does not allow yield return inside a try block that has a catch clause.
                    // The guide is therefore stepped by hand here, with MoveNext and Current read
                    // inside the try and the yield placed outside it.
                    object current = null;
                    bool stepSucceeded;
                    try
                    {
                        stepSucceeded = guide.MoveNext();
                        if (stepSucceeded)
                            current = guide.Current;
                    }
                    catch (Exception ex)
                    {
                        SkyDebug.LogError($"[GuideAIExt].GuideMonitor {targetController.GetGuideId()} faulted, releasing the guide system: {ex}");
                        stepSucceeded = false;
                        isFaulted = true;
                    }
                    if (!stepSucceeded)
                        break;
                    yield return current;
                }

                targetController.OnDone(gardenContext, yardContext, houseContext);

                if (isSaveLock)
                {
                    playerDataSubManager.DecSaveLock("Guide");
                }

                // The save is forced after every guide, even when no data changed.
                playerDataSubManager.ForceUpdateCheck(saveImmediately: true, forceIfNoChanges: true);

                if (isFaulted)
                {
                    onDone();
                    yield break;
                }

                // The loop searches again, so several triggered guides can run back to back within
                // one monitor coroutine.
                targetController = null;
            }
        }
    }
}
