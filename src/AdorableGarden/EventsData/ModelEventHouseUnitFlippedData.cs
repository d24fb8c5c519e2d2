/*
 * Names one house unit by house type and long instance id; it holds no flip state of its own.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventHouseUnitFlippedData
    /// </summary>
    public partial class ModelEventHouseUnitFlippedData : EventData
    {
        public HouseType houseType;
        public long instanceId;
    }
}
