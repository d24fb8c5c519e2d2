using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe
{
    /// <summary>
    /// A loot display that can be handed a chest to show (resource, decor, unit, skin, perk views).
    /// </summary>
    public interface IChestHandler
    {
        void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options);
    }
}
