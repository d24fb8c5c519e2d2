/*
 * Fills a storehouse decor cell from its decor template: info, cost button and an animated marker.
 * Refresh re-runs that setup from the ids stored on the cell. UpdateAlert recomputes the cost and
 * shows the alert anchor only when the player can afford it.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class StoreHouseDecorCellExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, StoreHouseDecorCell cell, string houseTemplateId, string decorTemplateId)
        {
            var decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);

            cell.decorInfo.Initialize(game, gameView, decorTemplateId);

            if (cell.costButton != null)
            {
                // Cost is computed against the house manager, so it can change as house state
                // changes.
                var cost = decorTemplate.GetCost(game.houseManager);
                cell.costButton.Initialize(game, gameView, cost);
            }

            if (cell.anchorAnimated != null)
            {
                // The animated marker is added only for animated decor.
                cell.anchorAnimated.AddOrRemoveChild(decorTemplate.isAnimated);
            }
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, StoreHouseDecorCell cell)
        {
            Initialize(game, gameView, cell, cell.HouseTemplateId, cell.TemplateId);
        }

        public static void UpdateAlert(BaseGame game, BaseGameView gameView, StoreHouseDecorCell cell)
        {
            var cost = HouseDecorTemplate.GetById(cell.TemplateId).GetCost(game.houseManager);

            var alert = false;
            // Paid costs set the alert from affordability and refresh the button. NOTHING rebuilds
            // the button from the new cost. UNLOCK_HOUSE_BY_CARD leaves the button untouched and
            // the alert off.
            if (cost.specType != SpecType.NOTHING && cost.specType != SpecType.UNLOCK_HOUSE_BY_CARD)
            {
                alert = game.IsHaveEnough(cost);
                cell.costButton.Refresh(game, gameView);
            }
            else if (cost.specType == SpecType.NOTHING)
            {
                cell.costButton.Initialize(game, gameView, cost);
            }

            // Alert stays false for NOTHING and UNLOCK_HOUSE_BY_CARD.
            cell.anchorAlert.AddOrRemoveChild(alert);
        }
    }
}
