/*
 * Sets a festival resource view to the currency of the current festival's type.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren;

namespace Miraren.AdorableGarden.View
{
    public static class ResourceViewFestivalExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, ResourceViewFestival resourceView)
        {
            FestivalDef festivalDef = FestivalDef.GetById(game.festivalManager.eventId);
            // With no festival definition, the view keeps its previous specType.
            if (festivalDef == null) return;

            SpecType curSpecType = FestivalController.GetFestivalController(festivalDef.eventType).GetFestivalCurrency();
            resourceView.specType = curSpecType;
        }
    }
}
