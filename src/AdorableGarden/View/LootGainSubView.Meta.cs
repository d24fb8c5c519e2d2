using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class LootGainSubView
    {
        /// <summary>
        /// The burst shown where flying loot sets off.
        /// </summary>
        public UIObjectPool vfxLootCollectPool;
    }
}
