/*
 * Holds an outfit's slot, rarity and base secondary effects, and looks templates up by id through
 * TemplateBase's Find. Questions about levels, shards and effects are forwarded, together with the
 * template, to the static OutfitTemplateExt helpers.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of an outfit: its slot, rarity and secondary effects; levels and effects come
    /// from OutfitTemplateExt.
    /// </summary>
    public partial class OutfitTemplate : TemplateBase<OutfitTemplate>
    {
        public GearSlot slot;
        public GearRarity rarity;
        /// <summary>
        /// Starts as an empty array, so the field is never null unless it is set to null.
        /// </summary>
        public LootChest[] secondaryEfx = new LootChest[0];

        public static OutfitTemplate GetById(string templateId)
        {
            return Find(templateId);
        }

        public bool IsAtMaxLvl(int gearLvl) => OutfitTemplateExt.IsAtMaxLvl(this, gearLvl);

        public int GetMaxLvl() => OutfitTemplateExt.GetMaxLvl(this);

        public int GetShardsToNextLvl(int gearLvl) => OutfitTemplateExt.GetShardsToNextLvl(this, gearLvl);

        public IdleNum GetPrimaryEfxMul(int outfitLvl) => OutfitTemplateExt.GetPrimaryEfxMul(this, outfitLvl);

        public LootChest GetPrimaryEfx(int outfitLvl) => OutfitTemplateExt.GetPrimaryEfx(this, outfitLvl);

        public LootChest[] GetSecondaryEfx(int outfitLvl) => OutfitTemplateExt.GetSecondaryEfx(this, outfitLvl);
    }
}
