using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public partial class UIGearInfoRarity
    {
        /// <summary>
        /// Shows a rarity on its own, with no gear (a loot box's odds).
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, GearRarity rarity)
        {
            Rarity = rarity;
            Initialize(game, gameView, (UIGearInfo)null);
        }
    }
}
