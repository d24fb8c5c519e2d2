namespace Miraren.AdorableGarden.AI
{
    public partial class GardenGameAI
    {
        /// <summary>
        /// Makes the garden's meta sub-controllers (streak, store, offers, gear...), once, when the
        /// garden starts.
        /// </summary>
        public void AddMetaAISubControllers(GardenLogicContext context)
        {
            AddAISubController(context, new DailyStreakGardenAISubController());
        }
    }
}
