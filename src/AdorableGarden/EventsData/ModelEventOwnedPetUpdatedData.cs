using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventOwnedPetUpdatedData
    /// </summary>
    public partial class ModelEventOwnedPetUpdatedData : EventData
    {


    }
}
