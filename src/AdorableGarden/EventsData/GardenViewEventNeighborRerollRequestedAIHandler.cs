/*
 * Rerolls the neighbor choices by watching an ad, through the avatar sub-controller. Unlike the
 * invite handlers, the callback reports a boolean. False shows a localized try-later message and
 * logs a failure; true needs nothing further here.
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
public partial class GardenViewEventNeighborRerollRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
_ = (ViewEventNeighborRerollRequestedData)myEventData;
SkyDebug.Log($"[GardenViewEventNeighborRerollRequestedAIHandler].ExecuteInternal Rerolling");

var ctrlNeighbor = context.Ai.GetAISubController<AvatarGardenAISubController>();
ctrlNeighbor.WatchAdToGenerateNeighborChoices((success)=>
{
    // No error detail reaches this callback, so the log records only that the reroll failed.
    if(!success)
    {
        MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(ScriptLocalization.Error.TryLater);
        SkyDebug.LogError($"[GardenViewEventNeighborRerollRequestedAIHandler].ExecuteInternal Failed to reroll");
        return;
    }
});

}}
}
