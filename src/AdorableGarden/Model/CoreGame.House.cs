using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Units coming into and leaving the scene's room, with the events the views place them by.
    /// </summary>
    public partial class CoreGame
    {
        public Action<ModelEventUnitEnteredData> ModelEventUnitEntered;
        public Action<ModelEventUnitExitedData> ModelEventUnitExited;

        /// <summary>
        /// The unit (already made by the units manager) appears in the room where the placement
        /// puts it, on the given update frame.
        /// </summary>
        public void UnitEnterRoom(int updateFrame, Unit unit, PlacementSettings placementSettings)
        {
            unit.pos = placementSettings.roomPos;
            unit.SetOrientation(placementSettings.isFaceRight);
            ModelEventUnitEntered?.Invoke(EventDataPool.instance.GetModelEventUnitEnteredData(unit, placementSettings, updateFrame));
        }

        /// <summary>
        /// The unit leaves the room and the units manager.
        /// </summary>
        public void UnitExitRoom(Unit unit)
        {
            unitsManager.Remove(unit.instanceId);
            ModelEventUnitExited?.Invoke(EventDataPool.instance.GetModelEventUnitExitedData(unit));
        }
    }
}
