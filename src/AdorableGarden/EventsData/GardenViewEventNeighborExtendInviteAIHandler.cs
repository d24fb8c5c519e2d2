/*
 * Starts the ad-watch flow that extends a neighbor invite, through the avatar sub-controller. The
 * callback receives an error string. A non-empty error shows a localized try-later message and
 * logs the raw error; on success no further step is taken here.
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
public partial class GardenViewEventNeighborExtendInviteAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
_ = (ViewEventNeighborExtendInviteData)myEventData;
SkyDebug.Log("[GardenViewEventNeighborExtendInviteAIHandler].ExecuteInternal");

    var ctrlNeighbor = context.Ai.GetAISubController<AvatarGardenAISubController>();
    // The outcome is handled only inside this callback; nothing after the call depends on it.
    ctrlNeighbor.WatchAdToExtendInvite((err)=>{
        if(!string.IsNullOrEmpty(err)){
            MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(ScriptLocalization.Error.TryLater);
            SkyDebug.LogError($"[GardenViewEventNeighborExtendInviteAIHandler].ExecuteInternal {err}");
            return;
        }
    });

}}
}
