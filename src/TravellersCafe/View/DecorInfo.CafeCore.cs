using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorInfo
    {
        /// <summary>
        /// Shows the chest with no options.
        /// </summary>
        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest) => SetChest(game, gameView, chest, null);
    }
}
