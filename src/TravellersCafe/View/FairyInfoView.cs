/*
 * The info overlay for one fairy. Initialize stores the game, view and fairy id and lets
 * FairyInfoViewController set the overlay up. It then subscribes the overlay to the game's fairy
 * unlocked and upgraded events, and OnClose unsubscribes them. These event handlers, the upgrade
 * tap and the shard update all go to the same controller.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A fairy's info overlay: the fairy, its unlock requirements and bonuses, and the upgrade button.
    /// </summary>
    public partial class FairyInfoView : UIOverlay
    {
        public UIAnchor anchorUpgradeAlert;
        public UIObjectPool bonusTextPool;
        public FairyUnitInfo fairyInfo;
        public UIObjectPool levelUpVfxPool;
        public UIObjectPool reqTextPool;
        public UIButton upgradeButton;
        public Animator upgradeButtonAnim;

        public string FairyId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string fairyId)
        {
            Game = game;
            GameView = gameView;
            FairyId = fairyId;
            FairyInfoViewController.OnInitialize(game, gameView, this, fairyId);
            // Removing before adding leaves exactly one subscription when Initialize runs again on
            // the same overlay. Without it, each new Initialize would add another handler, and the
            // controller would react twice or more to each event.
            game.ModelEventFairyUnlocked -= OnModelEventFairyUnlocked;
            game.ModelEventFairyUnlocked += OnModelEventFairyUnlocked;
            game.ModelEventFairyUpgraded -= OnModelEventFairyUpgraded;
            game.ModelEventFairyUpgraded += OnModelEventFairyUpgraded;
        }

        /// <summary>
        /// A closed view no longer follows the fairies' unlocks and upgrades.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            // Undoes both subscriptions made in Initialize. Otherwise the game would keep calling
            // this closed overlay's handlers.
            Game.ModelEventFairyUnlocked -= OnModelEventFairyUnlocked;
            Game.ModelEventFairyUpgraded -= OnModelEventFairyUpgraded;
        }

        public void OnUpgradeButtonClick(string fairyId) => FairyInfoViewController.OnUpgradeButtonClick(Game, GameView, this, fairyId);
        /// <summary>
        /// Unlike the unlocked and upgraded handlers, this one is not subscribed in Initialize, so
        /// it runs only when called from outside.
        /// </summary>
        public void OnModelEventFairyShardUpdated(ModelEventFairyShardUpdatedData eventData) => FairyInfoViewController.OnModelEventFairyShardUpdated(Game, GameView, this, eventData);
        public void OnModelEventFairyUnlocked(ModelEventFairyUnlockedData eventData) => FairyInfoViewController.OnModelEventFairyUnlocked(Game, GameView, this, eventData);
        public void OnModelEventFairyUpgraded(ModelEventFairyUpgradedData eventData) => FairyInfoViewController.OnModelEventFairyUpgraded(Game, GameView, this, eventData);
    }
}
