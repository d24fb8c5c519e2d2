using System.Collections.Generic;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// An avatar of a neighbour couple. It wears its own gear, not gear from the player's
    /// inventory, and brings an additive profit bonus while it visits.
    /// </summary>
    public class NeighborAvatar : Avatar
    {
        public List<Gear> gears = new List<Gear>();
        public List<Outfit> outfits = new List<Outfit>();
        public IdleNum neighborProfitBonusAdditive = IdleNum.zero;

        public NeighborAvatar(string templateId) : base(templateId)
        {
        }

        /// <summary>
        /// The gear this neighbour wears in the slot, or null.
        /// </summary>
        public override Gear GetGearBySlot(BaseGame game, GearSlot slot)
        {
            return gears.Find(gear => GearTemplate.GetById(gear.templateId)?.slot == slot);
        }

        /// <summary>
        /// The outfit this neighbour wears in the slot, at the neighbour's own level; null for
        /// none.
        /// </summary>
        public override Outfit GetOutfitInstanceBySlot(BaseGame game, GearSlot slot)
        {
            string outfitId = GetOutfitBySlot(slot);
            return outfits.Find(outfit => outfit.templateId == outfitId);
        }
    }
}
