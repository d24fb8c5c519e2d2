namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// One house feature's AI: HouseGameAI keeps it and ticks it with the house context. The hooks
    /// do nothing unless a feature forwards them to its Ext.
    /// </summary>
    public abstract class HouseAISubController : AISubController
    {
        public new HouseLogicContext context { get { return (HouseLogicContext)base.context; } }

        public override void FirstUpdate() => OnFirstUpdate(context);
        public override void OnUpdate(float deltaTime) => OnUpdate(context, deltaTime);
        public override void OnUpdateFourFPS(float deltaTime) => OnUpdateFourFPS(context, deltaTime);

        public virtual void OnFirstUpdate(HouseLogicContext context)
        {
        }

        public virtual void OnUpdate(HouseLogicContext context, float deltaTime)
        {
        }

        public virtual void OnUpdateFourFPS(HouseLogicContext context, float deltaTime)
        {
        }
    }
}
