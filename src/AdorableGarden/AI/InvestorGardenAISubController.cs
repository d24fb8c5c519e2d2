/*
 * Holds the lounge visitors' state in public fields on one controller. Every visitor call forwards
 * that controller to InvestorGardenAISubControllerExt, so the extension reaches those fields
 * through the controller it receives. The four-a-second tick, the reward claims, the dialog
 * openings and the dismissals all pass through this object.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Lounge visitors: the investor and the move- and harvest-speed boost guests.
    /// </summary>
    public partial class InvestorGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// Starts at zero; no code in this class sets it.
        /// </summary>
        public float secTillInvestor;
        /// <summary>
        /// The three instance ids start at -1 rather than zero.
        /// </summary>
        public long investorInstanceId = -1L;
        public long mvSpdUnitInstanceId = -1L;
        public long harvestSpdUnitInstanceId = -1L;
        /// <summary>
        /// Boost guests dismissed in a row; each lengthens the wait for the next.
        /// </summary>
        public int mvSpdNoUseCount;
        public int harvestSpdNoUseCount;

        /// <summary>
        /// Initialize passes the inherited context field, while OnUpdateFourFPS passes the context
        /// it is given.
        /// </summary>
        public override void Initialize() => InvestorGardenAISubControllerExt.Initialize(this, context);
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => InvestorGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);
        public LootChest GetOrGenInvestorReward() => InvestorGardenAISubControllerExt.GetOrGenInvestorReward(this, context);
        /// <summary>
        /// claimState is passed on as an int, and the outcome reaches the caller through
        /// doneCallback as a string and a LootChest.
        /// </summary>
        public void ClaimInvestorReward(int claimState, Action<string, LootChest> doneCallback) => InvestorGardenAISubControllerExt.ClaimInvestorReward(this, context, claimState, doneCallback);
        /// <summary>
        /// The parameter named context hides the inherited field, so the extension gets the context
        /// passed in, typed only as the base LogicContext.
        /// </summary>
        public void OnInvestorClaimDialogOpen(LogicContext context) => InvestorGardenAISubControllerExt.OnInvestorClaimDialogOpen(this, context);
        public void DismissInvestor() => InvestorGardenAISubControllerExt.DismissInvestor(this, context);
        /// <summary>
        /// Both boost claims take a callback that receives only a string, unlike the investor
        /// claim, whose callback also gets a LootChest.
        /// </summary>
        public void ClaimMvSpdBoost(int claimState, Action<string> doneCallback) => InvestorGardenAISubControllerExt.ClaimMvSpdBoost(this, context, claimState, doneCallback);
        public void ClaimHarvestSpdBoost(int claimState, Action<string> doneCallback) => InvestorGardenAISubControllerExt.ClaimHarvestSpdBoost(this, context, claimState, doneCallback);
        public void OnBoostDialogOpen(LogicContext context, BoostConfirmDialog.BoostType boostType) => InvestorGardenAISubControllerExt.OnBoostDialogOpen(this, context, boostType);
        /// <summary>
        /// Like OnBoostDialogOpen, both dismiss calls forward the LogicContext passed in, not the
        /// stored one.
        /// </summary>
        public void DismissMvSpdBoost(LogicContext context) => InvestorGardenAISubControllerExt.DismissMvSpdBoost(this, context);
        public void DismissHarvestSpdBoost(LogicContext context) => InvestorGardenAISubControllerExt.DismissHarvestSpdBoost(this, context);
    }
}
