/*
 * Shows a floor's level-up widget: Initialize binds a garden game, game view and floor id,
 * subscribes to the floor level-up and resource-updated model events, sets the long-press button's
 * five callbacks and then hands setup to UIFloorLevelUpWidgetExt. Every handler forwards the
 * stored game and view to the Ext. Unbind removes both subscriptions and runs before rebinding and
 * when the widget is destroyed, so the widget never stays subscribed to a game it has left.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A crop floor's level-up widget (manual upgrade mode): level, star progress and rewards,
    /// harvest value and speed, and a level-up button that keeps levelling while held.
    /// </summary>
    public partial class UIFloorLevelUpWidget : UIWidget
    {
        public CropInfo cropInfo;
        public TMP_Text levelText;
        public UIProgressBar progressBar;
        public Image progressBarFill;
        public SpriteSelector starTotalSelector;
        public SpriteSelector starCurSelector;
        public UIObjectPool starRewardInfoPool;
        public UIObjectPool bonusPool;
        public UIResourceInfo uiPrice;
        public TMP_Text timeText;
        public TMP_Text maxText;
        public UIResourceInfo uiCost;
        public UILongPressButton levelUpButton;
        public string FloorId;
        /// <summary>
        /// The coroutine handles persist on the widget, so separate handler calls all reach the
        /// same running routines.
        /// </summary>
        public Coroutine LevelUpCoroutine;
        public Coroutine RewardGainCoroutine;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string floorId)
        {
            // A non-null game means an earlier Initialize subscribed, so the old game is unbound
            // first. Without this, calling Initialize twice on the same game would run
            // OnModelEventFloorLvlUp twice per level-up.
            if (this.game != null)
            {
                Unbind();
            }
            this.game = game;
            this.gameView = gameView;
            FloorId = floorId;
            game.ModelEventFloorLvlUp += OnModelEventFloorLvlUp;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            // Plain assignment replaces any earlier callbacks, so rebinding needs no removal on
            // the button.
            levelUpButton.onPress = OnLevelUpButtonPress;
            levelUpButton.onPressTick = OnLevelUpButtonPressTick;
            levelUpButton.onRelease = OnLevelUpButtonRelease;
            levelUpButton.onLongPressStart = OnLevelUpLongPressStart;
            levelUpButton.onLongPressEnd = OnLevelUpLongPressEnd;
            // The Ext runs after the subscriptions and callbacks are in place, so events raised
            // during its setup already reach the handlers.
            UIFloorLevelUpWidgetExt.Initialize(game, gameView, this, floorId);
        }

        void OnDestroy()
        {
            // A widget that was never initialized has no game and nothing to unsubscribe.
            if (game != null)
            {
                Unbind();
            }
        }

        /// <summary>
        /// Removes only the two model-event handlers; the button callbacks and FloorId stay as they
        /// were.
        /// </summary>
        void Unbind()
        {
            game.ModelEventFloorLvlUp -= OnModelEventFloorLvlUp;
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
        }

        public void OnLevelUpButtonPress() => UIFloorLevelUpWidgetExt.OnLevelUpButtonPress(game, gameView, this);
        public void OnLevelUpButtonPressTick() => UIFloorLevelUpWidgetExt.OnLevelUpButtonPressTick(game, gameView, this);
        public void OnLevelUpButtonRelease() => UIFloorLevelUpWidgetExt.OnLevelUpButtonRelease(game, gameView, this);
        public void OnLevelUpLongPressStart() => UIFloorLevelUpWidgetExt.OnLevelUpLongPressStart(game, gameView, this);
        public void OnLevelUpLongPressEnd() => UIFloorLevelUpWidgetExt.OnLevelUpLongPressEnd(game, gameView, this);
        public void OnModelEventFloorLvlUp(ModelEventFloorLvlUpData eventData) => UIFloorLevelUpWidgetExt.OnModelEventFloorLvlUp(game, gameView, this, eventData);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIFloorLevelUpWidgetExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
