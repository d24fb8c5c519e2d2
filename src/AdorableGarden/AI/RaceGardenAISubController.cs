using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The race live event's AI: syncs race points with the leaderboard server, one call at a time
    /// (RaceGardenAISubControllerExt).
    /// </summary>
    public class RaceGardenAISubController : GardenAISubController
    {
        /// <summary>
        /// When race points were last sent (Unix seconds).
        /// </summary>
        public long lastSyncAt;
        private readonly List<string> apiCalls = new List<string>();

        public void IncApiCalls(string callName)
        {
            apiCalls.Add(callName);
        }

        public void DecApiCalls(string callName)
        {
            apiCalls.Remove(callName);
        }

        public bool IsHasApiCalls()
        {
            return apiCalls.Count > 0;
        }

        /// <summary>
        /// The race hears the player stats the game sets (its points for loot boxes opened).
        /// </summary>
        public override void Initialize() => context.Game.ModelEventPlayerStatUpdated += OnModelEventPlayerStatUpdated;

        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => RaceGardenAISubControllerExt.OnUpdateFourFPS(this, context, deltaTime);

        public void OnUpdateFourFPS_UpdateAux(float deltaTime) => RaceGardenAISubControllerExt.OnUpdateFourFPS_UpdateAux(this, context, deltaTime);

        public void OnModelEventPlayerStatUpdated(ModelEventPlayerStatUpdatedData eventData) => RaceGardenAISubControllerExt.OnModelEventPlayerStatUpdated(this, context, eventData);

        public void ServerTransitionToActive(string eventId, Action<bool> doneCallback) => RaceGardenAISubControllerExt.ServerTransitionToActive(this, context, eventId, doneCallback);

        public void ServerUpdateRacePts(string eventId, RacePointEntry[] racePtsJournal, Action<ulong[]> doneCallback) => RaceGardenAISubControllerExt.ServerUpdateRacePts(this, context, eventId, racePtsJournal, doneCallback);

        public void ServerClaimExpired(string eventId, Action<bool> doneCallback) => RaceGardenAISubControllerExt.ServerClaimExpired(this, context, eventId, doneCallback);
    }
}
