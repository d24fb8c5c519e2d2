namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// A part of the cafe AI: CoreGameAI makes it at start, hands it its context and ticks it every frame
    /// (OnUpdate) and four times a second (OnUpdateFourFPS). Parts with nothing to tick keep the defaults.
    /// </summary>
    public abstract class CoreGameAISubController
    {
        public GameLogicContext context;

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public virtual void OnUpdateFourFPS()
        {
        }

        /// <summary>
        /// The app went to the background (true) or came back (false).
        /// </summary>
        public virtual void OnApplicationPause(bool isPaused)
        {
        }
    }
}
