/*
 * Sets up the gear customize screen and routes model events to its two parts, the dressing room
 * and the gear tab widget. Gear added, equipment removed and level-up events go only to the tab
 * widget. Equip events go to both parts, so the avatar preview and the gear list stay consistent.
 * Clicking an avatar's gear slot switches the tab widget to that slot.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
namespace Miraren.AdorableGarden.View
{
    // Helper methods for GearCustomizeView
    public static class GearCustomizeViewExt
    {
        public static void Initialize(
        GardenGame game,
        GardenGameView gameView,
        GearCustomizeView customizeView)
        {
            // Init avatar view
            customizeView.dressingRoom.Initialize(
                game,
                gameView,
                game.avatarManager.GetByIndex);

            // Init gear tab
            customizeView.gearTabWidget.Initialize(game, gameView);
        }
        
         public static void OnModelEventGearAdded(
            GardenGame game,
            GardenGameView gameView,
            GearCustomizeView customizeView,
            ModelEventGearAddedData eventData)
        {
            GearTabWidgetExt.OnModelEventGearAdded(game, gameView, customizeView.gearTabWidget, eventData);
        }
        
        
        public static void OnModelEventEquipementRemoved(
            GardenGame game,
            GardenGameView gameView,
            GearCustomizeView customizeView,
            ModelEventEquipementRemovedData eventData)
        {
            GearTabWidgetExt.OnModelEventEquipementRemoved(game, gameView, customizeView.gearTabWidget, eventData);
        }

        public static void OnModelEventGearEquipped(
            GardenGame game,
            GardenGameView gameView,
            GearCustomizeView customizeView,
            ModelEventGearEquippedData eventData)
        {
            // The dressing room is updated before the tab widget, so the preview sprite and slot
            // view change first.
            AvatarDressingRoomViewExt.OnModelEventGearEquipped(game, gameView, customizeView.dressingRoom, eventData);
            GearTabWidgetExt.OnModelEventGearEquipped(game, gameView, customizeView.gearTabWidget, eventData);
        }
        
        public static void OnModelEventGearLvlUp(
            GardenGame game,
            GardenGameView gameView,
            GearCustomizeView customizeView,
            ModelEventGearLvlUpData eventData)
        {
            GearTabWidgetExt.OnModelEventGearLvlUp(game, gameView, customizeView.gearTabWidget, eventData);
        }
        
        
        /// <summary>
        /// The tab is chosen from the clicked slot alone; the same tab opens whichever avatar was
        /// clicked.
        /// </summary>
        public static void OnAvatarGearSlotClick(
            GardenGame game,
            GardenGameView gameView,
            GearCustomizeView customizeView,
            int avatarIndex,
            GearSlot gearSlot)
        {
            customizeView.gearTabWidget.SetTab(gearSlot);
        }
    }
}
