using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The houses offered for a request changed: old and new template ids (null for none).
    /// </summary>
    public partial class ModelEventHouseOptionsChangedData : EventData
    {
        public string[] oldHouseOptions;
        public string[] newHouseOptions;
    }
}
