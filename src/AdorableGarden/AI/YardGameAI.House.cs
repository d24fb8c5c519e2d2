namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The yard AI's join to YardGameAIExt: its tick and the units it brings in.
    /// </summary>
    public partial class YardGameAI
    {
        private YardLogicContext context;

        public void Initialize(YardLogicContext context)
        {
            this.context = context;
        }

        public void FirstUpdate() => YardGameAIExt.FirstUpdate(context);

        public void OnUpdate(float deltaTime)
        {
            updateFrames++;
            YardGameAIExt.OnUpdate(context, deltaTime);
        }

        public long CreateNewAvatar(string unitTemplateId, string spawnPlacementId) => YardGameAIExt.CreateNewAvatar(context, unitTemplateId, spawnPlacementId);
        /// <summary>
        /// The yard prestige the view asked for.
        /// </summary>
        public void Prestige() => GetAISubController<PrestigeYardAISubController>().Prestige();

        public override long CreateNewStaff(string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId) => YardGameAIExt.CreateNewStaff(context, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
    }
}
