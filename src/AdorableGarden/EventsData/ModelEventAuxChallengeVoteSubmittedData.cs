using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventAuxChallengeVoteSubmittedData
    /// </summary>
    public partial class ModelEventAuxChallengeVoteSubmittedData : EventData
    {


    }
}
