using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The merge board calls made through the house's context.
    /// </summary>
    public partial class HouseLogicContext
    {
        public void MergeBoardResetGenCd(MergeGenItem item, SpecType costType) => MergeHouseAISubControllerExt.MergeBoardResetGenCd(this, item, costType);

        public void MergeBoardBubbleUnlock(int x, int y, SpecType costType) => MergeHouseAISubControllerExt.MergeBoardBubbleUnlock(this, x, y, costType);
    }
}
