/*
 * Fills the special unit info with the template id of the special guest of the game's current
 * festival controller.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoFestivalExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoFestival info) {
            string specialGuestTemplateId = FestivalController.GetCurFestivalController(game).GetFestivalSpecialGuestTemplateId();
            info.specialUnitInfo.Initialize(game, gameView, specialGuestTemplateId);
        }
    }
}
