/*
 * Binds the promote button's parts to the game and passes each tick and model event to
 * PromoteButtonViewController. Initialize sets GameView and Game before the controller runs, and
 * the handlers pass both on, so it must be called first. It takes the view before the game, unlike
 * the other views.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The promote button: the guest bar filling up and the promote value.
    /// </summary>
    public class PromoteButtonView : MonoBehaviour
    {
        public GameObject autoPromotePanel;
        public UITimer autoPromoteTimer;
        public UIButton button;
        public GameObject buttonContainer;
        public GameObject guestBarContainer;
        public UIProgressBar guestBarProgress;
        public UITimer guestBarTimer;
        public UITextInt guestCountText;
        public UIProgressBar progressBar;
        public UIObjectPool vfxPool;

        /// <summary>
        /// Settable state that nothing in this class uses; it stays on the view between the
        /// controller's calls.
        /// </summary>
        public long PrevPromoteValue { get; set; }
        public Coroutine ProgressBarCoroutine { get; set; }
        public Camera RenderCam { get; set; }
        public long TargetPromoteValue { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView, CoreGame game)
        {
            GameView = gameView;
            Game = game;
            PromoteButtonViewController.OnInitialize(gameView, game, this);
        }

        /// <summary>
        /// Unlike the overlays' tick, this one passes no frame time.
        /// </summary>
        public void OnUpdateFourFPS() => PromoteButtonViewController.OnUpdateFourFPS(GameView, Game, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => PromoteButtonViewController.OnModelEventResourceUpdated(GameView, Game, this, eventData);
        public void OnModelEventPromoteStateChanged(ModelEventPromoteStateChangedData eventData) => PromoteButtonViewController.OnModelEventPromoteStateChanged(GameView, Game, this, eventData);
        public void OnModelEventGuestQueued(ModelEventGuestQueuedData eventData) => PromoteButtonViewController.OnModelEventGuestQueued(GameView, Game, this, eventData);
    }
}
