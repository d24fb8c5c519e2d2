using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventChallengeGachaItemsUpdatedData
    /// </summary>
    public partial class ModelEventChallengeGachaItemsUpdatedData : EventData
    {


    }
}
