using System.Collections.Generic;
using Miraren.AdorableGarden.Buff;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// A game scene's AI controller: it owns the buffs and the sub-controllers and ticks them.
    /// </summary>
    public partial class BaseGameAI
    {
        public const float FOUR_FPS_SEC = 0.25f;

        public BuffManager buffManager = new BuffManager();
        public List<AISubController> aiSubControllers = new List<AISubController>();
        /// <summary>
        /// The root dispatcher: every unit of the scene enters the AI through it.
        /// </summary>
        public AIDispatch aiDispatchCore;
        /// <summary>
        /// Frames ticked so far; model events carry it so views can order them.
        /// </summary>
        public int updateFrames;
        /// <summary>
        /// Shows a rewarded ad for the given context and reports how it ended; each game AI sets it.
        /// </summary>
        public System.Action<string, System.Action<AdViewState>> WatchAd;

        public AIDispatch GetAiDispatchCore()
        {
            return aiDispatchCore;
        }

        public T GetAISubController<T>() where T : AISubController
        {
            foreach (AISubController subController in aiSubControllers)
            {
                if (subController is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public void AddAISubController(LogicContext context, AISubController subController)
        {
            subController.context = context;
            aiSubControllers.Add(subController);
            subController.Initialize();
        }

        /// <summary>
        /// Runs each sub-controller's FirstUpdate on its first tick, OnUpdate every tick and
        /// OnUpdateFourFPS once a quarter second has gathered, with the time gathered. A scene whose
        /// own tick already runs their OnUpdate passes isTickOnUpdate false.
        /// </summary>
        public void OnUpdateAISubControllers(float deltaTime, bool isTickOnUpdate = true)
        {
            foreach (AISubController subController in aiSubControllers.ToArray())
            {
                if (!subController.isFirstUpdate)
                {
                    subController.isFirstUpdate = true;
                    subController.FirstUpdate();
                }
                if (isTickOnUpdate)
                {
                    subController.OnUpdate(deltaTime);
                }
                subController.secSinceFourFPS += deltaTime;
                if (subController.secSinceFourFPS >= FOUR_FPS_SEC)
                {
                    subController.OnUpdateFourFPS(subController.secSinceFourFPS);
                    subController.secSinceFourFPS = 0f;
                }
            }
        }

        public void OnApplicationResume()
        {
            foreach (AISubController subController in aiSubControllers)
            {
                subController.OnApplicationResume();
            }
        }
    }
}
