/*
 * Lets the house context flip a house unit by passing itself, the house type and the instance id
 * to HouseGameAIExt.FlipHouseUnit. This is the same call HouseGameAI makes with its stored
 * context.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public partial class HouseLogicContext
    {
        public void FlipHouseUnit(HouseType houseType, long houseInstanceId) => HouseGameAIExt.FlipHouseUnit(this, houseType, houseInstanceId);
    }
}
