/*
 * Lets a caller holding the garden context claim the featured loot box's guaranteed rewards by
 * forwarding the context to RaceGardenAISubControllerExt.
 */
namespace Miraren.AdorableGarden.AI
{
    public partial class GardenLogicContext
    {
        public void ClaimFeaturedLootboxOpenGuaranteedRewards() => RaceGardenAISubControllerExt.ClaimFeaturedLootboxOpenGuaranteedRewards(this);
    }
}
