/*
 * Runs the yard AI. Initialize stores the yard context, creates the yard dispatch core and
 * registers three sub controllers. Each OnUpdate ticks YardGameAIExt and the sub controllers, and
 * about ten times a second it also runs YardGameAIExt's 10 FPS update. Avatar and staff creation
 * forward the stored context, while Prestige goes to the registered prestige sub controller.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The yard AI's join to YardGameAIExt: its tick and the units it brings in.
    /// </summary>
    public partial class YardGameAI
    {
        private YardLogicContext context;
        /// <summary>
        /// The 10 FPS tick's gathered time.
        /// </summary>
        private float secSince10FPS;

        /// <summary>
        /// Unlike the house AI, no extension Initialize runs here; only the context, the dispatch
        /// core and the sub controllers are set.
        /// </summary>
        public void Initialize(YardLogicContext context)
        {
            this.context = context;
            aiDispatchCore = new AIDispatchCoreYard();
            AddAISubController(context, new DecorSlotAISubController());
            AddAISubController(context, new UnitsYardAISubController());
            AddAISubController(context, new PrestigeYardAISubController());
        }

        public void FirstUpdate() => YardGameAIExt.FirstUpdate(context);

        public void OnUpdate(float deltaTime)
        {
            updateFrames++;
            YardGameAIExt.OnUpdate(context, deltaTime);
            OnUpdateAISubControllers(deltaTime, false);
            secSince10FPS += deltaTime;
            // As in the house AI, the whole gathered time is passed on and the sum resets to zero,
            // but the tick goes to YardGameAIExt.OnUpdate10FPS rather than to aiDispatchCore.
            if (secSince10FPS >= 0.1f)
            {
                YardGameAIExt.OnUpdate10FPS(context, secSince10FPS);
                secSince10FPS = 0f;
            }
        }

        public long CreateNewAvatar(string unitTemplateId, string spawnPlacementId) => YardGameAIExt.CreateNewAvatar(context, unitTemplateId, spawnPlacementId);
        /// <summary>
        /// The yard prestige the view asked for.
        /// </summary>
        public void Prestige() => GetAISubController<PrestigeYardAISubController>().Prestige();

        /// <summary>
        /// Overrides the base staff factory, passing the stored yard context and returning the
        /// extension's long.
        /// </summary>
        public override long CreateNewStaff(string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId) => YardGameAIExt.CreateNewStaff(context, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
    }
}
