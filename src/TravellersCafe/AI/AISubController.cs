namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// A part of the cafe AI that CoreGameAI keeps and ticks: every frame, four times a second, and when the app
    /// pauses or resumes.
    /// </summary>
    public abstract class AISubController
    {
        protected GameLogicContext context;

        protected AISubController(GameLogicContext context)
        {
            this.context = context;
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public virtual void OnUpdateFourFPS()
        {
        }

        public virtual void OnApplicationPause(bool isPaused)
        {
        }
    }
}
