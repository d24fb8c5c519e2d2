/*
 * Binds a pet cell to the pet with a given template id and shows whether that pet is in use in the
 * cell's house category. Initialize stores the category and template id on the cell so Refresh can
 * rebuild from them later.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class UIHousePetCellExt
    {
        /// <summary>
        /// When the pet is missing the error is logged and the cell keeps its previous category, id
        /// and display.
        /// </summary>
        public static void Initialize(HouseGame game, HouseGameView gameView, UIHousePetCell cell, 
                                      HouseCategory houseCategory, string templateId)
        {
            Pet pet = game.petManager.GetPet(templateId);

            if (pet == null) {
                SkyDebug.LogError("[UIHousePetCellExt].Initialize Pet not found: " + templateId);
                return;
            }

            cell.HouseCategory = houseCategory;
            cell.TemplateId = templateId;

            cell.petInfo?.Initialize(game, gameView, pet);

            UpdateIsUsed(game, gameView, cell);
        }

        public static void Refresh(HouseGame game, HouseGameView gameView, UIHousePetCell cell)
        {
            // Re-runs Initialize with the values stored on the cell, so it depends on an earlier
            // successful Initialize.
            Initialize(game, gameView, cell, cell.HouseCategory, cell.TemplateId);
        }

        private static void UpdateIsUsed(HouseGame game, HouseGameView gameView, UIHousePetCell cell)
        {
            if (cell.usedPanel == null) {
                return;
            }

            // The used panel shows when the pet's used count in the cell's category is above zero.
            bool isUsed = game.houseManager.GetPetUsedCount(cell.TemplateId, cell.HouseCategory) > 0;
            cell.usedPanel.SetActive(isUsed);
        }
    }
}
