using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    public enum AutoUpgradeType
    {
        None,
        Level,
        Perk,
        /// <summary>
        /// The HUD button's and the perks overlay's names for a level and a perk option.
        /// </summary>
        FloorLvlUp = Level,
        MANUAL_LVL_UP = Perk,
    }

    /// <summary>
    /// One upgrade the player can buy: raise a floor to tgtLvl or buy its perk of perkType at
    /// index tgtLvl, for cost; name and des are its shown texts.
    /// </summary>
    public partial struct AutoUpgradeOption
    {
        public AutoUpgradeType upgradeType;
        public SpecType perkType;
        public string floorId;
        public int tgtLvl;
        public IdleNum cost;
        public string name;
        public string des;

        public void Set(AutoUpgradeType upgradeType, SpecType perkType, string floorId, int tgtLvl, IdleNum cost)
        {
            this.upgradeType = upgradeType;
            this.perkType = perkType;
            this.floorId = floorId;
            this.tgtLvl = tgtLvl;
            this.cost = cost;
        }

        public void Clear()
        {
            this = default(AutoUpgradeOption);
        }
    }
}
