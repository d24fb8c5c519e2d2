using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    public partial class GardenGameAI
    {
        public List<GardenAISubController> aiSubControllers = new List<GardenAISubController>
        {
            new DailyStreakGardenAISubController(),
            new HeartLvlAISubController(),
        };

        private bool isSubControllersStarted;
        private float secTillFourFPS;

        public T GetAISubController<T>() where T : GardenAISubController
        {
            foreach (GardenAISubController subController in aiSubControllers)
            {
                if (subController is T found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The first call runs every OnFirstUpdate; then OnUpdate every frame and OnUpdateFourFPS
        /// every 0.25 s.
        /// </summary>
        private void OnUpdateAISubControllers(GardenLogicContext context, float deltaTime)
        {
            if (!isSubControllersStarted)
            {
                isSubControllersStarted = true;
                foreach (GardenAISubController subController in aiSubControllers)
                {
                    subController.context = context;
                    subController.OnFirstUpdate(context);
                }
            }
            foreach (GardenAISubController subController in aiSubControllers)
                subController.OnUpdate(context, deltaTime);

            secTillFourFPS -= deltaTime;
            if (secTillFourFPS > 0)
                return;
            secTillFourFPS += 0.25f;
            foreach (GardenAISubController subController in aiSubControllers)
                subController.OnUpdateFourFPS(context, 0.25f);
        }

        public void OnApplicationResume(GardenLogicContext context)
        {
            foreach (GardenAISubController subController in aiSubControllers)
                subController.OnApplicationResume(context);
        }
    }
}
