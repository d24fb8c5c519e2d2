/*
 * Sends an invite to the neighbor named in the event, through the avatar sub-controller. A
 * non-empty error in the callback shows a localized try-later message and logs the raw error. A
 * null or empty error means success, and nothing more is done.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden;
using Miraren;
using UnityEngine.UI;
using Miraren.View;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using I2.Loc;

namespace Miraren.AdorableGarden.EventsData
{
public partial class GardenViewEventNeighborInviteRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventNeighborInviteRequestedData eventData = (ViewEventNeighborInviteRequestedData)myEventData;
SkyDebug.Log($"[GardenViewEventNeighborInviteRequestedAIHandler].ExecuteInternal Invite {eventData.neighborId}");

var ctrlNeighbor = context.Ai.GetAISubController<AvatarGardenAISubController>();
// The neighbor id is passed unchanged from the event payload.
ctrlNeighbor.InviteNeighbor(eventData.neighborId, (error)=>
{
    if(!string.IsNullOrEmpty(error))
    {
        MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(ScriptLocalization.Error.TryLater);
        SkyDebug.LogError($"[GardenViewEventNeighborInviteRequestedAIHandler].ExecuteInternal {error}");
        return;
    }
});
}}
}
