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
        /// Makes one of each garden sub-controller and registers it with the context.
        /// </summary>
        private void AddGardenAISubControllers(GardenLogicContext context)
        {
            AddAISubController(context, new DailyStreakGardenAISubController());
        }
    }
}
