using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    public partial class GearTemplate
    {
        public GearTags tags;
        /// <summary>
        /// The gear drawn on the avatar in its slot.
        /// </summary>
        public SkyAssetPrefab viewPrefab;
        /// <summary>
        /// Whether wearing it hides the avatar's hair.
        /// </summary>
        public bool isRemoveHair;
        /// <summary>
        /// The perks it gives besides its primary one.
        /// </summary>
        public LootChest[] secondaryEfx = new LootChest[0];
    }
}
