/*
 * Forwards the challenge house's update, server calls and gacha to
 * ChallengeHouseAISubControllerExt. As a HouseAISubController, its update gets a
 * HouseLogicContext. The server calls return nothing and report only through their callbacks, so
 * callers must act inside the callback, not after the call returns.
 */
using Miraren.AdorableGarden.Loot;
using System;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The challenge house's AI: syncs, submits, claims, votes and runs the gacha
    /// (ChallengeHouseAISubControllerExt).
    /// </summary>
    public class ChallengeHouseAISubController : HouseAISubController
    {
        public override void OnUpdateFourFPS(HouseLogicContext context, float deltaTime) => ChallengeHouseAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public void SubmitChallengeHouseToServer(string challengeHouseDefId, string houseTexEncoded, Action doneCallback) => ChallengeHouseAISubControllerExt.SubmitChallengeHouseToServer(this, context, challengeHouseDefId, houseTexEncoded, doneCallback);

        public void ClaimChallengeHouseWithServer(string challengeHouseEventId, string challengeHouseDefId, Action<bool> doneCallback) => ChallengeHouseAISubControllerExt.ClaimChallengeHouseWithServer(this, context, challengeHouseEventId, challengeHouseDefId, doneCallback);

        public void ServerInitiateVoting(string challengeHouseDefId, Action<HouseVoteInfo> doneCallback) => ChallengeHouseAISubControllerExt.ServerInitiateVoting(this, context, challengeHouseDefId, doneCallback);

        public void RequestVoteStartWithServer(Action<ChallengeHouseVoteOption[]> doneCallback) => ChallengeHouseAISubControllerExt.RequestVoteStartWithServer(this, context, doneCallback);

        public void VoteToServer(string eventId, string challengeHouseDefId, string[] pids, Action<bool> doneCallback) => ChallengeHouseAISubControllerExt.VoteToServer(this, context, eventId, challengeHouseDefId, pids, doneCallback);

        /// <summary>
        /// Of the three gacha calls, only this one passes the controller itself.
        /// </summary>
        public LootChest[] RollGacha() => ChallengeHouseAISubControllerExt.RollGacha(this, context);

        /// <summary>
        /// Buys with the inherited context alone and returns the chests the Ext produces.
        /// </summary>
        public LootChest[] PurchaseGacha() => ChallengeHouseAISubControllerExt.PurchaseGacha(context);

        /// <summary>
        /// Passes only the context's Ai and Game, so the Ext gets neither this controller nor the
        /// context object.
        /// </summary>
        public void WatchAdToRerollGacha() => ChallengeHouseAISubControllerExt.WatchAdToRerollGacha(context.Ai, context.Game);
    }
}
