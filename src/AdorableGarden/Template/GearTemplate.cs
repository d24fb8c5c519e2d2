using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a gear piece: slot, rarity and, for a blueprint, the recipe of feeder gear
    /// templates; levels, xp and effects come from GearTemplateExt.
    /// </summary>
    public partial class GearTemplate : TemplateBase<GearTemplate>
    {
        public GearSlot slot;
        public GearRarity rarity;
        public string[] recipe = new string[0];

        public static GearTemplate GetById(string templateId)
        {
            return Find(templateId);
        }

        public bool IsBlueprint() => GearTemplateExt.IsBlueprint(this);

        public IdleNum GetPrimaryEfxMul(int gearLvl) => GearTemplateExt.GetPrimaryEfxMul(this, gearLvl);

        public LootChest GetPrimaryEfx(int gearLvl) => GearTemplateExt.GetPrimaryEfx(this, gearLvl);

        public bool IsAtMaxLvl(int gearLvl) => GearTemplateExt.IsAtMaxLvl(this, gearLvl);

        public int GetMaxLvl() => GearTemplateExt.GetMaxLvl(this);

        public IdleNum GetXpToNextLvl(int gearLvl) => GearTemplateExt.GetXpToNextLvl(this, gearLvl);

        public IdleNum GetBlueprintXpValue() => GearTemplateExt.GetBlueprintXpValue(this);

        public IdleNum GetGearXpValue(int gearLvl, IdleNum xp) => GearTemplateExt.GetGearXpValue(this, gearLvl, xp);

        /// <summary>
        /// Spends xp + xpToAdd on levels from lvl up to the max level: lvlUps counts the levels
        /// gained, overflow the xp left toward the next one.
        /// </summary>
        public void CalcLvlUpResult(int lvl, IdleNum xp, IdleNum xpToAdd, ref int lvlUps, ref IdleNum overflow)
        {
            lvlUps = 0;
            overflow = xp + xpToAdd;
            while (!IsAtMaxLvl(lvl + lvlUps) && (double)overflow >= (double)GetXpToNextLvl(lvl + lvlUps))
            {
                overflow -= GetXpToNextLvl(lvl + lvlUps);
                lvlUps++;
            }
        }
    }
}
