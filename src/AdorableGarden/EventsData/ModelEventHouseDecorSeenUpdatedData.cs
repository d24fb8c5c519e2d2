/*
 * Names only the decor template whose seen state changed, with no house type.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventHouseDecorSeenUpdatedData
    /// </summary>
    public partial class ModelEventHouseDecorSeenUpdatedData : EventData
    {
        public string houseDecorTemplateId;
    }
}
