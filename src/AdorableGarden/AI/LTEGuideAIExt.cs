/*
 * Starts the monitor coroutine for the LTE guide list on an update unless one is already running,
 * a guide lock is held, or a scene is loading.
 */
using UnityEngine;
using UnityEngine.UI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class LTEGuideAIExt : GuideAIExt
    {        
        public static void OnUpdate(GuideAI guideAI, GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext, float deltaTime)
        {
            if (guideAI.guideCoroutine != null)
                return;

            if (guideAI.IsHaveGuideLock())
                return;

            if (Miraren.SkySceneManager.instance?.isLoading ?? false)
                return;

            // The completion callback clears guideCoroutine so a later update can start a new
            // monitor.
            guideAI.guideCoroutine = gardenContext.view.StartCoroutine(GuideMonitor(guideAI, gardenContext, yardContext, houseContext, GuideAISubController.lteControllers, ()=> { guideAI.guideCoroutine = null; }));
        }
    }
}
