/*
 * Forwards each pot request to SanctuaryPotAISubControllerExtension with this controller and the
 * shared context. Every request names the pot by its decor slot id, and the two update hooks
 * differ only in argument order.
 */
namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The sanctuary's four pots: plant, grow, speed up and harvest.
    /// </summary>
    public class SanctuaryPotAISubController : CoreGameAISubController
    {
        public override void OnUpdate(float deltaTime) => SanctuaryPotAISubControllerExtension.OnUpdate(context, this, deltaTime);
        public override void OnUpdateFourFPS() => SanctuaryPotAISubControllerExtension.OnUpdateFourFPS(this, context);
        public void GrowItem(string potDecorSlotId, string growItemId) => SanctuaryPotAISubControllerExtension.GrowItem(this, context, potDecorSlotId, growItemId);
        /// <summary>
        /// isVerifyBarnFull is passed through unchanged. The gem-cost query and InstantGrow take
        /// the same pot id, as do the ad check and WatchAdsToSpeedUpGrow.
        /// </summary>
        public void HarvestItem(string potDecorSlotId, bool isVerifyBarnFull) => SanctuaryPotAISubControllerExtension.HarvestItem(this, context, potDecorSlotId, isVerifyBarnFull);
        public int GetInstantGrowGemCost(string potDecorSlotId) => SanctuaryPotAISubControllerExtension.GetInstantGrowGemCost(this, context, potDecorSlotId);
        public void InstantGrow(string potDecorSlotId) => SanctuaryPotAISubControllerExtension.InstantGrow(this, context, potDecorSlotId);
        public bool IsCanWatchAdToSpeedUpGrow(string potDecorSlotId) => SanctuaryPotAISubControllerExtension.IsCanWatchAdToSpeedUpGrow(this, context, potDecorSlotId);
        public void WatchAdsToSpeedUpGrow(string potDecorSlotId) => SanctuaryPotAISubControllerExtension.WatchAdsToSpeedUpGrow(this, context, potDecorSlotId);
    }
}
