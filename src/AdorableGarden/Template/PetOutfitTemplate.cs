using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A pet outfit (accessory, transport or effect): the slot it fills, whether it is a preferred
    /// (premium) choice, what it costs when picked at an evolution, and how it looks.
    /// </summary>
    public class PetOutfitTemplate : TemplateBase<PetOutfitTemplate>
    {
        public PetOutfitSlot slot;
        public bool isPreferred;
        public LootChest cost;
        public SkyAssetPrefab viewPrefab;
        public SkyAssetSprite iconSprite;

        public static PetOutfitTemplate GetById(string templateId)
        {
            return Find(templateId);
        }

        /// <summary>
        /// The outfits of one slot, preferred or not, in registration order.
        /// </summary>
        public static List<PetOutfitTemplate> GetBySlot(PetOutfitSlot slot, bool isPreferred)
        {
            return All.Where(t => t.slot == slot && t.isPreferred == isPreferred).ToList();
        }
    }
}
