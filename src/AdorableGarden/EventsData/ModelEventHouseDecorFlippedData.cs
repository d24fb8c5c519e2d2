/*
 * Names one house decor instance by house type and long instance id; it carries no flip state of
 * its own.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventHouseDecorFlippedData
    /// </summary>
    public partial class ModelEventHouseDecorFlippedData : EventData
    {
        public HouseType houseType;
        public long instanceId;
    }
}
