using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The player's vote in a challenge event reached the server.
    /// </summary>
    public partial class ModelEventAuxChallengeVoteSubmittedData : EventData
    {
        public string eventId;
        public string challengeDefId;
    }
}
