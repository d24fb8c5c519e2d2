/*
 * The fairy roster overlay. Initialize stores the game and view, hands setup to
 * FairyManageOverlayController and subscribes to the game's fairy unlocked and upgraded events,
 * which OnClose removes again. Focus, picking a fairy and the fairy events all go to the same
 * controller. InfoView is a settable slot for a FairyInfoView, and fairyInfoViewPrefab is a prefab
 * kept beside it.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The fairy list and the info of the fairy picked.
    /// </summary>
    public partial class FairyManageOverlay : UIOverlay
    {
        public SkyAssetPrefab fairyInfoViewPrefab;
        public bool isInFocus;
        public FairyManageScroller scroller;

        public FairyInfoView InfoView { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            FairyManageOverlayController.OnInitialize(game, gameView, this);
            // Removing first means a second Initialize still leaves one handler per event.
            // Removing a delegate that was never added does nothing, so the first call is
            // unaffected.
            game.ModelEventFairyUnlocked -= OnModelEventFairyUnlocked;
            game.ModelEventFairyUnlocked += OnModelEventFairyUnlocked;
            game.ModelEventFairyUpgraded -= OnModelEventFairyUpgraded;
            game.ModelEventFairyUpgraded += OnModelEventFairyUpgraded;
        }

        /// <summary>
        /// A closed roster no longer follows the fairies' unlocks and upgrades.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            // Mirrors the two subscriptions in Initialize, so the game stops calling a closed
            // roster. This uses the Game stored there.
            Game.ModelEventFairyUnlocked -= OnModelEventFairyUnlocked;
            Game.ModelEventFairyUpgraded -= OnModelEventFairyUpgraded;
        }

        public void OnFocus() => FairyManageOverlayController.OnFocus(Game, GameView, this);
        public void OnFairySelected(string fairyId) => FairyManageOverlayController.OnFairySelected(Game, GameView, this, fairyId);
        public void OnModelEventFairyUnlocked(ModelEventFairyUnlockedData eventData) => FairyManageOverlayController.OnModelEventFairyUnlocked(Game, GameView, this, eventData);
        /// <summary>
        /// The shard handler is not subscribed in Initialize, so it runs only when called from
        /// outside.
        /// </summary>
        public void OnModelEventFairyShardUpdated(ModelEventFairyShardUpdatedData eventData) => FairyManageOverlayController.OnModelEventFairyShardUpdated(Game, GameView, this, eventData);
        public void OnModelEventFairyUpgraded(ModelEventFairyUpgradedData eventData) => FairyManageOverlayController.OnModelEventFairyUpgraded(Game, GameView, this, eventData);
    }
}
