/*
 * Fills a pet cell in the outfit grid from the pet manager and, when the pet is equipped, shows
 * the icon of the avatar wearing it. equippedPanel is optional and null-checked, while
 * equippedAvatarIcon is only touched in the equipped case.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitPetCellExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, OutfitPetCell petCell)
        {
            string templateId = petCell.TemplateId;

            Pet pet = game.petManager.GetPet(templateId);
            petCell.petInfo.Initialize(game, gameView, pet);

            // equipped
            int avatarIndex;
            bool isEquipped = game.avatarManager.IsPetEquipped(templateId, out avatarIndex);
            if (petCell.equippedPanel != null)
            {
                petCell.equippedPanel.SetActive(isEquipped);
            }
            if (isEquipped)
            {
                Avatar avatar = game.avatarManager.GetByIndex(avatarIndex);
                petCell.equippedAvatarIcon.Initialize(game, gameView, avatar);
            }
        }

        /// <summary>
        /// petId is not used; the cell rebuilds from its own TemplateId.
        /// </summary>
        public static void Refresh(BaseGame game, BaseGameView gameView, OutfitPetCell petCell, string petId)
        {
            OnInitialize(game, gameView, petCell);
        }
    }
}
