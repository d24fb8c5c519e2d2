/*
 * Stores the game, view and skin id, then routes initialization, the upgrade and equip clicks, and
 * the skin shard, equip, unlock and upgrade model events to SkinInfoViewController. The skin info,
 * buttons, alert anchor and level-up effect pool are public fields for the controller to fill.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A staff skin's info overlay: the skin, its level and shards, and the upgrade and equip buttons.
    /// </summary>
    public partial class SkinInfoView : UIOverlay
    {
        public UIAnchor anchorUpgradeAlert;
        public UIButton equipButton;
        public UIObjectPool levelUpVfxPool;
        public SkinInfo skinInfo;
        public UIButton upgradeButton;

        public string SkinId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string skinId)
        {
            Game = game;
            GameView = gameView;
            // SkinId is stored before the controller's initialization runs, so it already holds
            // the new id at that point.
            SkinId = skinId;
            SkinInfoViewController.OnInitialize(game, gameView, this, skinId);
        }

        /// <summary>
        /// The click forwarders take the skin id as an argument instead of reading SkinId, so the
        /// id a caller passes is the one the controller gets.
        /// </summary>
        public void OnUpgradeButtonClick(string skinId) => SkinInfoViewController.OnUpgradeButtonClick(Game, GameView, this, skinId);
        public void OnEquipButtonClick(string skinId) => SkinInfoViewController.OnEquipButtonClick(Game, GameView, this, skinId);
        public void OnModelEventSkinShardUpdated(ModelEventSkinShardUpdatedData eventData) => SkinInfoViewController.OnModelEventSkinShardUpdated(Game, GameView, this, eventData);
        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData) => SkinInfoViewController.OnModelEventSkinEquipped(Game, GameView, this, eventData);
        public void OnModelEventSkinUnlocked(ModelEventSkinUnlockedData eventData) => SkinInfoViewController.OnModelEventSkinUnlocked(Game, GameView, this, eventData);
        public void OnModelEventSkinUpgraded(ModelEventSkinUpgradedData eventData) => SkinInfoViewController.OnModelEventSkinUpgraded(Game, GameView, this, eventData);
    }
}
