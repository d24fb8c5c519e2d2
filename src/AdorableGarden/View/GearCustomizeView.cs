/*
 * Runs the gear customization overlay: the dressing room and the slot tabs. Initialize stores the
 * game and view, subscribes to four gear model events, and passes the rest of setup to
 * GearCustomizeViewExt. Each event and avatar slot click is forwarded there with the stored game
 * and view. OnClose unsubscribes all four events.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The gear screen: both avatars in the dressing room and the gear grids by slot.
    /// </summary>
    public class GearCustomizeView : UIOverlay
    {
        public AvatarDressingRoomView dressingRoom;
        public GearTabWidget gearTabWidget;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Subscribe(false) then Subscribe(true) spells out the reset. Subscribe(true) already
            // removes the handlers first, so it has the same effect on its own.
            Subscribe(false);
            Subscribe(true);
            GearCustomizeViewExt.Initialize(game, gameView, this);
        }

        public override void OnClose()
        {
            Subscribe(false);
        }

        /// <summary>
        /// Every call first removes all four handlers, and only isOn adds them back. Any sequence
        /// of calls therefore ends with either one subscription per event or none, never a
        /// duplicate.
        /// </summary>
        void Subscribe(bool isOn)
        {
            game.ModelEventGearAdded -= OnModelEventGearAdded;
            game.ModelEventEquipementRemoved -= OnModelEventEquipementRemoved;
            game.ModelEventGearEquipped -= OnModelEventGearEquipped;
            game.ModelEventGearLvlUp -= OnModelEventGearLvlUp;
            if (isOn)
            {
                game.ModelEventGearAdded += OnModelEventGearAdded;
                game.ModelEventEquipementRemoved += OnModelEventEquipementRemoved;
                game.ModelEventGearEquipped += OnModelEventGearEquipped;
                game.ModelEventGearLvlUp += OnModelEventGearLvlUp;
            }
        }

        /// <summary>
        /// These handlers have the same names as GearTabWidget's public handlers. Which of them
        /// ends up reaching the tabs is decided in the Ext code.
        /// </summary>
        public void OnModelEventGearAdded(ModelEventGearAddedData eventData) => GearCustomizeViewExt.OnModelEventGearAdded(game, gameView, this, eventData);
        public void OnModelEventEquipementRemoved(ModelEventEquipementRemovedData eventData) => GearCustomizeViewExt.OnModelEventEquipementRemoved(game, gameView, this, eventData);
        public void OnModelEventGearEquipped(ModelEventGearEquippedData eventData) => GearCustomizeViewExt.OnModelEventGearEquipped(game, gameView, this, eventData);
        public void OnModelEventGearLvlUp(ModelEventGearLvlUpData eventData) => GearCustomizeViewExt.OnModelEventGearLvlUp(game, gameView, this, eventData);
        /// <summary>
        /// avatarIndex chooses between the dressing room's avatars, and gearSlot is the slot that
        /// was clicked on that avatar.
        /// </summary>
        public void OnAvatarGearSlotClick(int avatarIndex, GearSlot gearSlot) => GearCustomizeViewExt.OnAvatarGearSlotClick(game, gameView, this, avatarIndex, gearSlot);
    }
}
