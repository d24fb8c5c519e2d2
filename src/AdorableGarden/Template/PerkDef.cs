using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A perk a room or floor offers: the bonus it gives (perk).
    /// </summary>
    public class PerkDef
    {
        public LootChest perk;

        public StringParamLoc GetName() => PerkDefExt.GetName(this);
        public StringParamLoc GetDescription() => PerkDefExt.GetDescription(this);
        public SkyAssetPrefab GetIconPrefab() => PerkDefExt.GetIconPrefab(this);
    }
}
