/*
 * Runs the heart-level overlay. Initialize takes the level and heart count before and after a
 * change, subscribes to resource updates, and passes all four values to HeartLvlViewExt. That
 * class can animate the move from the old state to the new one. OnClose drops the subscription,
 * and the level-up button and resource updates are forwarded to the Ext class.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The heart levels and their perks, with the hearts towards the next level; it animates a level-up.
    /// </summary>
    public partial class HeartLvlView : UIOverlay
    {
        public HeartLvlScroller scroller;
        public UIProgressBar heartProgressBar;
        public TMP_Text nextHeartLvlText;
        public UIObjectPool flyingHeartPool;
        /// <summary>
        /// These three timings drive the flying-heart animation: the first scale-up, each heart's
        /// flight, and the gap between hearts.
        /// </summary>
        public float initialHeartScaleTime;
        public float flyingHeartTime;
        public float flyingHeartGapTime;
        /// <summary>
        /// IsPlayingAnimation is kept on the view so the Ext code can tell that an animation is
        /// still running.
        /// </summary>
        public bool IsPlayingAnimation;
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// lvl and heartCount describe the state before a change, and newLvl and newHeartCount the
        /// state after it. Equal pairs mean there is nothing to animate.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, int lvl, int heartCount, int newLvl, int newHeartCount)
        {
            this.game = game;
            this.gameView = gameView;
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            HeartLvlViewExt.Initialize(game, gameView, this, lvl, heartCount, newLvl, newHeartCount);
        }

        public override void OnClose()
        {
            // Removing the handler on close stops a closed overlay from reacting to later resource
            // updates.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
        }

        public void OnLevelUpButtonClick() => HeartLvlViewExt.OnLevelUpButtonClick(game, gameView, this);
        void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => HeartLvlViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
