using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventAuxChallengeHouseUpdatedData
    /// </summary>
    public partial class ModelEventAuxChallengeHouseUpdatedData : EventData
    {


    }
}
