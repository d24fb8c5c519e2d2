using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class UIPetInfoView
    {
        /// <summary>
        /// Opened from the outfit list, which holds the game as its base type; the garden's own
        /// game and view are kept for the name edit.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string petTemplateId, bool showTemplateInfoOnly, Pet pet)
        {
            Initialize(game as GardenGame, gameView as GardenGameView, petTemplateId, showTemplateInfoOnly, pet);
        }
    }
}
