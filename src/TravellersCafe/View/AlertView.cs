using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// An alert that shows itself while its kind's condition holds, checked four times a second
    /// (AlertViewController); each kind says when to show and how.
    /// </summary>
    public abstract class AlertView : MonoBehaviour
    {
        const float FOUR_FPS_INTERVAL = 0.25f;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public bool IsShowingAlert { get; set; }

        float fourFpsDelta;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
        }

        void Update()
        {
            if (Game == null)
            {
                return;
            }
            fourFpsDelta += Time.deltaTime;
            if (fourFpsDelta >= FOUR_FPS_INTERVAL)
            {
                OnUpdateFourFPS();
                fourFpsDelta = 0f;
            }
        }

        public virtual void OnUpdateFourFPS() => AlertViewController.OnUpdateFourFPS(Game, GameView, this);

        public abstract bool IsShowAlert(CoreGame game, CoreGameView gameView);

        public abstract void ShowAlert(CoreGame game, CoreGameView gameView);

        public abstract void HideAlert(CoreGame game, CoreGameView gameView);
    }
}
