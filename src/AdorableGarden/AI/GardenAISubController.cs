namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// One garden feature's AI: GardenGameAI makes one of each, keeps them in aiSubControllers and
    /// ticks them. The hooks do nothing unless a feature forwards them to its Ext.
    /// </summary>
    public abstract class GardenAISubController : AISubController
    {
        public new GardenLogicContext context { get { return (GardenLogicContext)base.context; } }

        public override void FirstUpdate() => OnFirstUpdate(context);
        public override void OnUpdate(float deltaTime) => OnUpdate(context, deltaTime);
        public override void OnUpdateFourFPS(float deltaTime) => OnUpdateFourFPS(context, deltaTime);
        public override void OnApplicationResume() => OnApplicationResume(context);

        public virtual void OnFirstUpdate(GardenLogicContext context)
        {
        }

        public virtual void OnUpdate(GardenLogicContext context, float deltaTime)
        {
        }

        public virtual void OnUpdateFourFPS(GardenLogicContext context, float deltaTime)
        {
        }

        public virtual void OnApplicationResume(GardenLogicContext context)
        {
        }
    }
}
