using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventStaffUnlockedAIHandler : ModelEventAIHandler
{
    protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
    {
        ModelEventStaffUnlockedData myEventData = (ModelEventStaffUnlockedData)eventData;
        string staffTemplateId = myEventData.newStaffUnitTemplateId;

        int staffIndex = context.game.unitsManager.GetStaffIndex(staffTemplateId); //  New staff is always at the end of the list, so staff index matches placement pt index
        // Placement points come from the currently displayed room view.
        var psSet = context.view.GetSubView<RoomSubView>().GetRoomView().GetPlacementPointByType<PlacementStaffSet>();
        var placementPt = psSet.GetPlacementPtByIndex(staffIndex);
        // If no point exists at the staff index, it falls back to point 0 with a warning, so extra
        // staff share that point.
        if (placementPt == null)
        {
            SkyDebug.LogWarning($"[ModelEventStaffUnlockedAIHandler].ExecuteInternal Failed to find placementPt {context.game.room.templateId} Index: {staffIndex}");
            placementPt = psSet.GetPlacementPtByIndex(0);
        }
        context.ai.CreateNewStaff(staffTemplateId, placementPt.placementId, null);
    }
}
}
