using System.Collections.Generic;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class UIResource
    {
        public LootData.Chest Chest { get; private set; }

        /// <summary>
        /// Shows a chest's resource and amount (a cost, an ad ...).
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            Chest = chest;
            Refresh();
        }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options = null)
        {
            Initialize(game, gameView, chest);
        }

        /// <summary>
        /// Shows the chest again, after its amount changed.
        /// </summary>
        public void Refresh()
        {
            if (Chest == null)
            {
                return;
            }
            SetResource(Chest.specType);
            SetCount(Chest.dropCount.RoundToLong());
        }
    }
}
