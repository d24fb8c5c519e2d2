namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// One garden feature's AI: GardenGameAI makes one of each, keeps them in aiSubControllers and
    /// ticks them. The hooks do nothing unless a feature forwards them to its Ext.
    /// </summary>
    public abstract class GardenAISubController
    {
        public GardenLogicContext context;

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

        /// <summary>
        /// True when this feature took the confirmed product.
        /// </summary>
        public virtual bool HandleIAPPurchase(string productId)
        {
            return false;
        }
    }
}
