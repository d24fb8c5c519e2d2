using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// ModelEventAuxChallengeHouseUpdatedData
    /// </summary>
    public partial class ModelEventAuxChallengeHouseUpdatedData : EventData
    {


    }
}
