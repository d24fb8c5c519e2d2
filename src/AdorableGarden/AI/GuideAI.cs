using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Runs the guides (tutorials and popups), one at a time: GuideAIExt for the garden's guides,
    /// LTEGuideAIExt for the limited-time events' guides.
    /// </summary>
    public class GuideAI
    {
        public Coroutine guideCoroutine;
        public HashSet<string> guideLocks = new HashSet<string>();

        /// <summary>
        /// While a lock is held (a scene or feature flow that must not be interrupted) no guide starts.
        /// </summary>
        public bool IsHaveGuideLock()
        {
            return guideLocks.Count > 0;
        }

        public void OnUpdate(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext, float deltaTime) => GuideAIExt.OnUpdate(this, gardenContext, yardContext, houseContext, deltaTime);

        public void OnUpdateLTE(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext, float deltaTime) => LTEGuideAIExt.OnUpdate(this, gardenContext, yardContext, houseContext, deltaTime);
    }
}
