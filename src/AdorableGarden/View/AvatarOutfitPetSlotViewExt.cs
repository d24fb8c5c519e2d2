/*
 * Sets which of a pet slot's three optional panels are visible for the avatar at a given index.
 * The avatar comes from the supplied delegate, and its pet id is resolved through UnitTemplate.
 * The game's pet manager and avatar manager then choose one of three outcomes: an equipped view,
 * an unequipped view with a hint that a free pet exists, or no panel at all for non-player
 * avatars.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;
using Avatar = Miraren.AdorableGarden.Model.Avatar;

namespace Miraren.AdorableGarden.View
{
    public static class AvatarOutfitPetSlotViewExt
    {
        public static void OnInitialize(this AvatarOutfitPetSlotView slotView, GardenGame game,
            GardenGameView gameView, System.Func<int, Avatar> getAvatarFunc, int avatarIndex) {
            
            var avatar = getAvatarFunc(avatarIndex);
            // Non-player avatars skip the pet lookup, so petId and petTemplate stay null, the type
            // test below fails and the final branch hides every panel.
            var avatarIsNpc = avatar.IsPlayerAvatar() == false;
            var petId = avatarIsNpc ? null : avatar.GetPet();
            var petTemplate = avatarIsNpc ? null : UnitTemplate.GetUnitById(petId);
            if (petTemplate is PetUnitTemplate) {
                // A pet template with no matching owned pet logs and returns before any panel is
                // touched, so the panels keep their previous visibility.
                if (game.petManager.GetPet(petId) == null) {
                    SkyDebug.LogError($"[{nameof(AvatarOutfitPetSlotViewExt)}].{nameof(OnInitialize)} Pet not found [{petId}]");
                    return;
                }
                if (slotView.unequippedPanel != null) {
                    slotView.unequippedPanel.SetActive(false);
                }
                if (slotView.availablePetPanel != null) {
                    slotView.availablePetPanel.SetActive(false);
                }
                if (slotView.equippedPanel != null) {
                    slotView.equippedPanel.SetActive(true);
                }
            }
            else if (avatarIsNpc == false) {
                if (slotView.unequippedPanel != null) {
                    slotView.unequippedPanel.SetActive(true);
                }
                if (slotView.equippedPanel != null) {
                    slotView.equippedPanel.SetActive(false);
                }

                // The hint panel is shown only if at least one owned pet is not reported equipped
                // by any avatar. The loop stops at the first such pet, two pets that are both
                // equipped give false, and an empty pet list leaves the panel hidden.
                var hasAnyAvailablePet = false;
                var allPets = game.petManager.GetAllPets();
                foreach (var pet in allPets) {
                    var petIsAlreadyEquipped = game.avatarManager.IsPetEquipped(pet.templateId, out _);
                    if (!petIsAlreadyEquipped) {
                        hasAnyAvailablePet = true;
                        break;
                    }
                }

                if (slotView.availablePetPanel != null) {
                    slotView.availablePetPanel.SetActive(hasAnyAvailablePet);
                }
            }
            else {
                if (slotView.unequippedPanel != null) {
                    slotView.unequippedPanel.SetActive(false);
                }
                if (slotView.availablePetPanel != null) {
                    slotView.availablePetPanel.SetActive(false);
                }
                if (slotView.equippedPanel != null) {
                    slotView.equippedPanel.SetActive(false);
                }
            }
        }
    }
}
