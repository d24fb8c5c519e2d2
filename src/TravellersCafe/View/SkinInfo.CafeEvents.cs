using System.Collections.Generic;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class SkinInfo : IChestHandler
    {
        /// <summary>
        /// Shows the skin a loot entry gives (its drop type is the skin id).
        /// </summary>
        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options) =>
            Initialize(game, gameView, chest?.dropType);
    }
}
