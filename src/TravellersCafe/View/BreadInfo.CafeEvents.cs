using System.Collections.Generic;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class BreadInfo : IChestHandler
    {
        /// <summary>
        /// The bread shown (a loot entry's drop type is the bread id).
        /// </summary>
        public string BreadId { get; private set; }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options)
        {
            BreadId = chest?.dropType;
        }
    }
}
