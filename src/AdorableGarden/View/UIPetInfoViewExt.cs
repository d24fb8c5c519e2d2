/*
 * Drives a pet info panel. Initialize fills the pet display, the name line and the equip buttons,
 * model-event handlers refresh only the part an event touches, and button handlers ask GardenGame
 * to equip or unequip the pet. Editing and equipping are offered only when the player's pet
 * manager returns the very Pet object the view shows for the view's template id; template-only
 * views hide both. Invalid equip or unequip requests are logged as errors and dropped.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetInfoViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UIPetInfoView infoView, string petTemplateId, bool showTemplateInfoOnly, Pet pet)
        {
            InitializePet(game, gameView, infoView);
            InitializeName(game, gameView, infoView);
            InitializeButtons(game, gameView, infoView);
        }
        public static void OnModelEventOwnedPetUpdated(BaseGame game, BaseGameView gameView, UIPetInfoView infoView, ModelEventOwnedPetUpdatedData eventData)
        {
            // Only updates for the pet this view shows trigger a full refresh, which reuses the
            // view's own stored template id, flag and pet.
            if (eventData.templateId == infoView.TemplateId) {
                Initialize(game, gameView, infoView, infoView.TemplateId, infoView.ShowTemplateInfoOnly, infoView.Pet);
            }
        }
        public static void OnModelEventEquippedPetChanged(BaseGame game, BaseGameView gameView, UIPetInfoView infoView, ModelEventEquippedPetChangedData eventData)
        {
            // When this pet is either the old or the new equipped pet, the set of usable buttons
            // changes, so only the buttons are rebuilt.
            if (eventData.oldPetId == infoView.TemplateId || eventData.newPetId == infoView.TemplateId) {
                InitializeButtons(game, gameView, infoView);
            }
        }
        public static void OnModelEventPetNameChanged(GardenGame game, GardenGameView gameView, UIPetInfoView infoView, ModelEventPetNameChangedData eventData)
        {
            if (eventData.templateId == infoView.Pet.templateId) {
                InitializeName(game, gameView, infoView);
            }
        }
        public static void OnEquipYouButtonClick(BaseGame game, BaseGameView gameView, UIPetInfoView infoView)
        {
            // The You button requests avatar slot 0 and the Partner button requests slot 1.
            RequestEquipPet(game, infoView, 0);
        }
        public static void OnEquipPartnerButtonClick(BaseGame game, BaseGameView gameView, UIPetInfoView infoView)
        {
            RequestEquipPet(game, infoView, 1);
        }
        public static void OnUnequipButtonClick(BaseGame game, BaseGameView gameView, UIPetInfoView infoView)
        {
            if (game.petManager.GetPet(infoView.TemplateId) == null) {
                SkyDebug.LogError($"[UIPetInfoViewExt].OnUnequipButtonClick Pet not found in player [{infoView.TemplateId}]");
                return;
            }

            // IsPetEquipped also yields the slot the pet occupies, and equipping null into that
            // slot removes the pet from it.
            if (!game.avatarManager.IsPetEquipped(infoView.TemplateId, out int unequipIndex)) {
                SkyDebug.LogError($"[UIPetInfoViewExt].OnUnequipButtonClick Pet not equipped: {infoView.TemplateId}");
                return;
            }

            (game as GardenGame).EquipPet(unequipIndex, null);

            infoView.RequestClose();
        }
        public static void OnNameEditButtonClick(GardenGame game, GardenGameView gameView, UIPetInfoView infoView)
        {
            var pet = infoView.Pet;
            // The pet is captured when the button is clicked, so the request raised by the
            // dialog's callback names that pet's template id even if the view's Pet changes before
            // the dialog closes.
            UIPetNameChangeDialogExt.OpenNameChangeDialog(game, gameView, pet, name => {
                gameView.ViewEventPetNameChangeRequested?.Invoke(EventDataPool.instance.GetViewEventPetNameChangeRequestedData(pet.templateId, name, false));
            });
        }

        private static void InitializePet(BaseGame game, BaseGameView gameView, UIPetInfoView infoView)
        {
            infoView.petInfo.Initialize(game, gameView, infoView.Pet);
            PetPropViewExt.Initialize(infoView.propView, infoView.Pet.tier);
        }
        private static void InitializeName(BaseGame game, BaseGameView gameView, UIPetInfoView infoView)
        {
            var name = infoView.Pet.name;
            // A null or empty name is shown as ???.
            if (string.IsNullOrEmpty(name)) {
                infoView.nameText.SetText("???");
            } else {
                infoView.nameText.SetText(name);
            }

            if (infoView.ShowTemplateInfoOnly) {
                infoView.nameEditButton.gameObject.SetActive(false);
                return;
            }

            var pet = game.petManager.GetPet(infoView.TemplateId);
            // The edit button shows only when the owned pet is the same object as the displayed
            // one, so a view of another Pet with the same template id cannot rename it.
            if (pet != null && pet == infoView.Pet) {
                infoView.nameEditButton.gameObject.SetActive(true);
            } else {
                infoView.nameEditButton.gameObject.SetActive(false);
            }
        }
        private static void InitializeButtons(BaseGame game, BaseGameView gameView, UIPetInfoView infoView)
        {
            var templateId = infoView.TemplateId;
            if (infoView.ShowTemplateInfoOnly) {
                infoView.buttonsPanel.SetActive(false);
                return;
            }

            var pet = game.petManager.GetPet(infoView.TemplateId);
            if (pet != null && pet == infoView.Pet) {
                infoView.buttonsPanel.SetActive(true);

                // An equipped pet shows only the unequip button, with the icon of the avatar in
                // its slot. An unequipped pet shows both equip buttons, with the You and Partner
                // avatar icons.
                bool isEquipped = game.avatarManager.IsPetEquipped(templateId, out int equipIndex);
                infoView.unequipButton.gameObject.SetActive(isEquipped);
                infoView.equipYouButton.gameObject.SetActive(!isEquipped);
                infoView.equipPartnerButton.gameObject.SetActive(!isEquipped);
                if (isEquipped) {
                    infoView.avatarIconRemove.Initialize(game, gameView, game.avatarManager.GetByIndex(equipIndex));
                } else {
                    infoView.avatarIconYou.Initialize(game, gameView, game.avatarManager.you);
                    infoView.avatarIconPartner.Initialize(game, gameView, game.avatarManager.partner);
                }
            } else {
                infoView.buttonsPanel.SetActive(false);
            }
        }
        private static void RequestEquipPet(BaseGame game, UIPetInfoView infoView, int avatarIndex)
        {
            var pet = game.petManager.GetPet(infoView.TemplateId);
            // This is the same ownership test as in InitializeButtons: the owned pet must be the
            // displayed object.
            if (pet == null || pet != infoView.Pet) {
                SkyDebug.LogError($"[UIPetInfoViewExt].RequestEquipPet Player does not own the pet");
                return;
            }

            // A pet already in any slot is refused rather than moved to another slot.
            if (game.avatarManager.IsPetEquipped(infoView.TemplateId, out int _)) {
                SkyDebug.LogError($"[UIPetInfoViewExt].RequestEquipPet Pet already equipped: {infoView.TemplateId}");
                return;
            }

            (game as GardenGame).EquipPet(avatarIndex, infoView.TemplateId);
        }
    }
}
