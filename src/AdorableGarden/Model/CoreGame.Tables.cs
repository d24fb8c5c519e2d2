using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// CoreGame's table unlock price.
    /// </summary>
    public partial class CoreGame
    {
        public LootChest GetTableUnlockCost(int tableSetIndex) => CoreGameExt.GetTableUnlockCost(this, tableSetIndex);
    }
}
