using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    public partial class OutfitTemplate
    {
        /// <summary>
        /// The outfit drawn on the avatar in its slot.
        /// </summary>
        public SkyAssetPrefab viewPrefab;
        /// <summary>
        /// Whether wearing it hides the avatar's face or hair.
        /// </summary>
        public bool isRemoveFace;
        public bool isRemoveHair;

        /// <summary>
        /// Every outfit of that rarity, in no set order.
        /// </summary>
        public static List<OutfitTemplate> GetOutfitTemplatesByRarity(GearRarity rarity)
        {
            return All.Where(template => template.rarity == rarity).ToList();
        }
    }
}
