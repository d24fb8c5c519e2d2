using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A perk a room or floor offers: the bonus it gives (perk).
    /// </summary>
    public partial class PerkDef
    {
        public LootChest perk;
        /// <summary>
        /// The price of this level and the localization term of its name.
        /// </summary>
        public LootChest cost;
        public string term;

        public StringParamLoc GetName() => PerkDefExt.GetName(this);
        public StringParamLoc GetDescription() => PerkDefExt.GetDescription(this);
        public SkyAssetPrefab GetIconPrefab() => PerkDefExt.GetIconPrefab(this);
    }
}
