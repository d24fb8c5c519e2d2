namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// One feature's logic in a game scene (crops, floors, quests...). The scene's AI controller keeps
    /// it in aiSubControllers and ticks it: FirstUpdate once, then OnUpdate every frame and
    /// OnUpdateFourFPS four times a second.
    /// </summary>
    public abstract class AISubController
    {
        public LogicContext context;
        /// <summary>
        /// True once FirstUpdate has run.
        /// </summary>
        public bool isFirstUpdate;
        public float secSinceFourFPS;

        public virtual void Initialize()
        {
        }

        public virtual void FirstUpdate()
        {
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public virtual void OnUpdateFourFPS(float deltaTime)
        {
        }

        public virtual void OnApplicationResume()
        {
        }

        /// <summary>
        /// True when this sub-controller grants the product; the store then stops asking.
        /// </summary>
        public virtual bool HandleIAPPurchase(string productId)
        {
            return false;
        }
    }
}
