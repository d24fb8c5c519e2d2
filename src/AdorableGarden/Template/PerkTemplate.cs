using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a perk and the bonus it gives.
    /// </summary>
    public partial class PerkTemplate : TemplateBase<PerkTemplate>
    {
        public LootChest bonus;

        public static PerkTemplate GetTemplateById(string templateId)
        {
            return Find(templateId);
        }
    }

    /// <summary>
    /// A perk kept across gardens (held by the meta perks manager).
    /// </summary>
    public class SharedPerkTemplate : PerkTemplate
    {
    }

    /// <summary>
    /// A perk given by a neighbour, held by the meta perks manager.
    /// </summary>
    public class NeighborPerkTemplate : PerkTemplate
    {
        /// <summary>
        /// The bonus at each level; the last entry is the max level.
        /// </summary>
        public LootChest[] bonusByLvl = new LootChest[0];

        public LootChest GetCostToLvl(int lvl) => NeighborPerkTemplateExt.GetCostToLvl(this, lvl);
    }
}
