using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// ModelEventChallengeGachaItemsUpdatedData
    /// </summary>
    public partial class ModelEventChallengeGachaItemsUpdatedData : EventData
    {


    }
}
