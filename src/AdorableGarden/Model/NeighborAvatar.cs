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
    }
}
