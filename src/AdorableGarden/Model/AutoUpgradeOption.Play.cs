namespace Miraren.AdorableGarden.Model
{
    public partial struct AutoUpgradeOption
    {
        /// <summary>
        /// True when this holds no upgrade (cleared, or set to None with no floor).
        /// </summary>
        public bool IsNull()
        {
            return upgradeType == AutoUpgradeType.None && floorId == null;
        }

        /// <summary>
        /// True when both name the same upgrade (kind, floor, perk and target), whatever they cost.
        /// </summary>
        public bool IsSame(AutoUpgradeOption other)
        {
            return upgradeType == other.upgradeType && floorId == other.floorId && perkType == other.perkType && tgtLvl == other.tgtLvl;
        }
    }
}
