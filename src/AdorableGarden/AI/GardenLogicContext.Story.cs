/*
 * Forwards the battle pass, store, skip pass and story dialog calls from the garden context to
 * their sub controllers' extension classes, passing the context itself first.
 */
namespace Miraren.AdorableGarden.AI
{
    public partial class GardenLogicContext
    {
        public System.Collections.Generic.List<Loot.LootResult> ClaimExpiredBattlePassRewards() => BattlePassGardenAISubControllerExt.ClaimExpiredBattlePassRewards(this);

        public string GetLastChanceOffer() => SkyStoreGardenAISubControllerExt.GetLastChanceOffer(this);

        /// <summary>
        /// A caller can test IsCanClaimNext before calling ClaimNext; both reach the same extension
        /// class with only the context.
        /// </summary>
        public bool IsCanClaimNext() => SkipItPassGardenAISubControllerExt.IsCanClaimNext(this);

        public void ClaimNext() => SkipItPassGardenAISubControllerExt.ClaimNext(this);

        public void OnWaitForStoryDialogOpen(StoryBeatAISubController controller, string storyId) => StoryBeatAISubControllerExt.OnWaitForStoryDialogOpen(this, controller, storyId);
    }
}
