using Miraren.AdorableGarden.Model;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Gear levelling and blueprint crafting (GearGardenAISubControllerExt).
    /// </summary>
    public class GearGardenAISubController : AISubController
    {
        public void LvlUpGear(long targetGid, List<long> feederGids) => GearGardenAISubControllerExt.LvlUpGear(this, (GardenLogicContext)context, targetGid, feederGids);

        public Gear CraftBlueprint(long blueprintGid, List<long> feederGids) => GearGardenAISubControllerExt.CraftBlueprint(this, (GardenLogicContext)context, blueprintGid, feederGids);

        public long[] FindFeedersForBlueprint(long blueprintGid) => GearGardenAISubControllerExt.FindFeedersForBlueprint(this, (GardenLogicContext)context, blueprintGid);
    }
}
