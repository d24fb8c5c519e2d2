/*
 * Drives the outfit customize screen: it sets up the dressing room, the outfit tabs and the
 * optional name-change view, then routes model events to them. Equip and pet events update the
 * dressing room at once. Equip, pet, level and shard events all add the affected gear slot to
 * DirtySlots. OnUpdate refreshes the outfit tab widget for each dirty slot and then clears the
 * set, but only while this view is the front overlay. Changes made while another overlay covers it
 * are held until it is back in front.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitCustomizeViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView)
        {
            // The dressing room gets avatars through the avatar manager's GetByIndex method group
            // rather than a stored list.
            customizeView.dressingRoom.Initialize(game, gameView, game.avatarManager.GetByIndex);
            customizeView.outfitTabWidget.Initialize(game, gameView);
            
            // Name change
            if (game.auxNameManager != null)
            {
                customizeView.nameChangeView.gameObject.SetActive(true);
                customizeView.nameChangeView.Initialize(game, gameView);
            }
            else
            {
                customizeView.nameChangeView.gameObject.SetActive(false);
            }
        }
        
        public static void OnUpdate(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, float deltaTime)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // While another overlay is in front, dirty slots pile up and are handled later in a
            // single pass.
            if ( overlaySubView.IsFrontOverlay(customizeView) )
            {
                foreach ( GearSlot dirtySlot in customizeView.DirtySlots )
                {
                    OnSlotDirtied(game, gameView, customizeView, dirtySlot);
                }
            
                // Cleared after the loop rather than inside it, because changing a collection
                // while a foreach walks it throws.
                customizeView.DirtySlots.Clear();
            }
        }
        
        public static void OnModelEventOutfitEquipped(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, ModelEventOutfitEquippedData eventData)
        {
            OutfitDressingRoomViewExt.OnOutfitSlotUpdated(game, gameView, customizeView.dressingRoom, eventData.slot);
            // The dressing room updates right away; the tab widget waits for OnUpdate.
            customizeView.DirtySlots.Add(eventData.slot);
        }
        
        public static void OnModelEventEquippedPetChanged(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, ModelEventEquippedPetChangedData eventData)
        {
            GearSlot slot = GearSlot.Pet;
            OutfitDressingRoomViewExt.OnModelEventEquippedPetChanged(game, gameView, customizeView.dressingRoom, eventData);
            // The dressing room handles the pet event at once; only the tab refresh is deferred,
            // through the Pet slot.
            customizeView.DirtySlots.Add(slot);
        }

        public static void OnModelEventOutfitLvl(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, ModelEventOutfitLvlData eventData)
        {
            var outfitTemplate = OutfitTemplate.GetById(eventData.templateId);
            // Unknown template ids are ignored, so no slot is marked.
            if ( outfitTemplate != null )
            {
                customizeView.DirtySlots.Add(outfitTemplate.slot);
            }
        }
        
        public static void OnModelEventOutfitShardCountChanged(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, ModelEventOutfitShardCountChangedData eventData)
        {
            var outfitTemplate = OutfitTemplate.GetById(eventData.templateId);
            if ( outfitTemplate != null )
            {
                customizeView.DirtySlots.Add(outfitTemplate.slot);
            }
        }
        
        public static void OnAvatarOutfitSlotClick(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, int avatarIndex, GearSlot outfitSlot)
        {
            // Clicking the pet slot while pets are locked shows a message and leaves the current
            // tab as it is.
            if (outfitSlot == GearSlot.Pet && !AI.PetEventGardenAISubControllerExt.IsPetsUnlocked(game))
            {
                AI.PetEventGardenAISubControllerExt.ShowPetsLockedMessage(game);
                return;
            }
            
            customizeView.outfitTabWidget.SetTab(outfitSlot);
        }
        
        public static void OnOutfitTabClick(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, int tabIndex)
        {
        }
        
        private static void OnSlotDirtied(BaseGame game, BaseGameView gameView, OutfitCustomizeView customizeView, GearSlot slot)
        {
            OutfitTabWidgetExt.OnOutfitSlotUpdated(game, gameView, customizeView.outfitTabWidget, slot);
        }
    }
}
