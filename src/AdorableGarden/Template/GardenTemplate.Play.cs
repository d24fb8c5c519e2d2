namespace Miraren.AdorableGarden.Template
{
    public partial class GardenTemplate
    {
        /// <summary>
        /// The planters crops stand in: 0 for the lower crop tiers, 1 for the higher ones.
        /// </summary>
        public SkyAssetPrefab[] planterPrefabs = new SkyAssetPrefab[0];
        /// <summary>
        /// The garden room's prefab (its GardenView).
        /// </summary>
        public SkyAssetPrefab roomPrefab;
    }

    public abstract partial class FloorDef
    {
        public SkyAssetPrefab floorPrefab;
        /// <summary>
        /// The ladder up to the floor above, or null.
        /// </summary>
        public SkyAssetPrefab ladderPrefab;

        public string GetLadderPlacementId()
        {
            return "PlacementLadder";
        }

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
        /// The floor level (raw) at which each crop tier after the first begins, in order.
        /// </summary>
        public int[] cropTierLvls = new int[0];

        /// <summary>
        /// The crop tier at floor level lvl: 0 until the first tier level, one more at each.
        /// </summary>
        public int GetCropTierByFloorLvl(int lvl)
        {
            int tier = 0;
            while (tier < cropTierLvls.Length && lvl >= cropTierLvls[tier])
            {
                tier++;
            }
            return tier;
        }

        /// <summary>
        /// The rule of floor level lvl, or null when that level upgrades nothing.
        /// </summary>
        public LvlPropIdRule GetLvlPropIdRule(int lvl)
        {
            return System.Array.Find(lvlPropIdRules, rule => rule.lvl == lvl);
        }
    }
}
