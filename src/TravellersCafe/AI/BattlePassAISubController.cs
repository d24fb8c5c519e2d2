namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The battle pass: checks for a new season four times a second, buys the pass, unlocks tiers with gems
    /// and claims tier rewards (BattlePassAISubControllerExt).
    /// </summary>
    public class BattlePassAISubController : CoreGameAISubController
    {
        public override void OnUpdateFourFPS() => BattlePassAISubControllerExt.OnUpdateFourFPS(this, context);
        public void Purchase(bool isElite) => BattlePassAISubControllerExt.Purchase(this, context, isElite);
        public System.Collections.Generic.List<LootData.Chest> GeneralStorePurchaseComplete(bool isRestoring) => BattlePassAISubControllerExt.GeneralStorePurchaseComplete(this, context, isRestoring);
        public void UnlockTierWithGems(int tierIndex) => BattlePassAISubControllerExt.UnlockTierWithGems(this, context, tierIndex);
        public void ClaimTierRewards(int tierIndex, bool isPremium) => BattlePassAISubControllerExt.ClaimTierRewards(this, context, tierIndex, isPremium);
    }
}
