/*
 * Lets a popup guide's IsTrigger simply forward to the abstract IsTriggerWhenEnabled that each
 * subclass implements.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI {
    public abstract class GuideAIPopupSubController : GuideAISubController {
        public abstract bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext);

        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            return IsTriggerWhenEnabled(gardenContext, yardContext, houseContext);
        }
    }
}
