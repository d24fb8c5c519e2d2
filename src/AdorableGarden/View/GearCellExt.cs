/*
 * Fills a gear cell's info display from a gear id; Refresh reruns this with the id the cell
 * already holds.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    // Helper methods for GearCell
    public static class GearCellExt
    {
        public static void Initialize(
            GardenGame game,
            GardenGameView gameView,
            GearCell gearCell,
            long gearId)
        {
            // A cell whose gearInfoCell is null is skipped without error.
            gearCell.gearInfoCell?.Initialize(game, gameView, gearId);
        }

        public static void Refresh(
            GardenGame game,
            GardenGameView gameView,
            GearCell gearCell)
        {
            Initialize(game, gameView, gearCell, gearCell.GearId);
        }
    }
}
