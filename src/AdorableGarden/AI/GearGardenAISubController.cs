/*
 * Forwards gear levelling, blueprint crafting and the feeder search to
 * GearGardenAISubControllerExt, passing the sub controller and its context together.
 */
using Miraren.AdorableGarden.Model;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Gear levelling and blueprint crafting (GearGardenAISubControllerExt).
    /// </summary>
    public class GearGardenAISubController : GardenAISubController
    {
        public void LvlUpGear(long targetGid, List<long> feederGids) => GearGardenAISubControllerExt.LvlUpGear(this, context, targetGid, feederGids);

        /// <summary>
        /// Returns the Gear that the extension gives back; feederGids is passed on as the same list
        /// object, not a copy.
        /// </summary>
        public Gear CraftBlueprint(long blueprintGid, List<long> feederGids) => GearGardenAISubControllerExt.CraftBlueprint(this, context, blueprintGid, feederGids);

        /// <summary>
        /// The feeders come back as a long array, while LvlUpGear and CraftBlueprint take a
        /// List&lt;long&gt;, so a caller must wrap the result to pass it on.
        /// </summary>
        public long[] FindFeedersForBlueprint(long blueprintGid) => GearGardenAISubControllerExt.FindFeedersForBlueprint(this, context, blueprintGid);
    }
}
