/*
 * Forwards every battle pass hook, purchase, claim and task call to
 * BattlePassGardenAISubControllerExt with this instance and a context. Initialize attaches the
 * player stat handler to the game's ModelEventPlayerStatUpdated event, so stat changes reach the
 * Ext as they are raised.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The battle pass AI: tasks, tiers, premium purchase and the elite guest (BattlePassGardenAISubControllerExt).
    /// </summary>
    public class BattlePassGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// The tasks hear the player stats the game sets.
        /// </summary>
        public override void Initialize() => context.Game.ModelEventPlayerStatUpdated += OnModelEventPlayerStatUpdated;

        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => BattlePassGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public void Purchase(bool isElite) => BattlePassGardenAISubControllerExt.Purchase(this, context, isElite);

        public override bool HandleIAPPurchase(string productId) => BattlePassGardenAISubControllerExt.HandleIAPPurchase(this, context, productId);

        public void UnlockTierWithGems(int tierIndex) => BattlePassGardenAISubControllerExt.UnlockTierWithGems(this, context, tierIndex);

        public void ClaimTierRewards(int tierIndex, bool isPremium) => BattlePassGardenAISubControllerExt.ClaimTierRewards(this, context, tierIndex, isPremium);

        public void CompleteTask(BPTaskType taskType) => BattlePassGardenAISubControllerExt.CompleteTask(this, context, taskType);

        /// <summary>
        /// Runs for each ModelEventPlayerStatUpdated the game raises once Initialize has subscribed
        /// it. It must keep this signature to stay attachable to that event.
        /// </summary>
        public void OnModelEventPlayerStatUpdated(EventsData.ModelEventPlayerStatUpdatedData eventData) => BattlePassGardenAISubControllerExt.OnModelEventPlayerStatUpdated(this, context, eventData);

        /// <summary>
        /// The context parameter hides the inherited field, so the Ext gets the caller's
        /// LogicContext rather than this controller's own.
        /// </summary>
        public void HandleBattlePassGuestInvite(LogicContext context) => BattlePassGardenAISubControllerExt.HandleBattlePassGuestInvite(this, context);
    }
}
