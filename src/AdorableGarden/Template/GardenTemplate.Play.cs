namespace Miraren.AdorableGarden.Template
{
    public abstract partial class FloorDef
    {
        /// <summary>
        /// The floor's perk that shows the prop propId, or null.
        /// </summary>
        public PerkDef GetPerkDefByPropId(PropId propId)
        {
            foreach (PerkDef perkDef in GetAllPerkDefs() ?? new PerkDef[0])
            {
                if (perkDef.propId == propId)
                {
                    return perkDef;
                }
            }
            return null;
        }
    }

    public partial class CropFloorDef
    {
        /// <summary>
        /// What each floor level upgrades, one rule per level that upgrades something.
        /// </summary>
        public LvlPropIdRule[] lvlPropIdRules = new LvlPropIdRule[0];

        /// <summary>
        /// The rule of floor level lvl, or null when that level upgrades nothing.
        /// </summary>
        public LvlPropIdRule GetLvlPropIdRule(int lvl)
        {
            return System.Array.Find(lvlPropIdRules, rule => rule.lvl == lvl);
        }
    }
}
