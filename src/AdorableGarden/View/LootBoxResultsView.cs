using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The popup listing what several loot boxes gave at once.
    /// </summary>
    public partial class LootBoxResultsView : UIOverlay
    {
        public LootScroller lootScroller;

        public void Initialize(GardenGame game, GardenGameView gameView, List<LootChest> rewards)
        {
            lootScroller.Initialize(game, gameView, rewards);
        }
    }
}
