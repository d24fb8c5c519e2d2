using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public partial class UIOutfitInfoRarity
    {
        /// <summary>
        /// Shows a rarity on its own, with no outfit (a loot box's odds).
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, GearRarity rarity)
        {
            Rarity = rarity;
            Initialize(game, gameView, (string)null);
        }
    }
}
