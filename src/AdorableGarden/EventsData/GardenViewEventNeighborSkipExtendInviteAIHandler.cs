/*
 * Handles the player skipping the ad that would extend a neighbor invite, by telling the avatar
 * sub-controller to skip that step. There is no callback and no error path.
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
public partial class GardenViewEventNeighborSkipExtendInviteAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
// The discard cast only confirms the payload type; the payload carries nothing this handler reads.
_ = (ViewEventNeighborSkipExtendInviteData)myEventData;
SkyDebug.Log("[GardenViewEventNeighborSkipExtendInviteAIHandler].ExecuteInternal Skip Extend Invite");

var ctrlNeighbor = context.Ai.GetAISubController<AvatarGardenAISubController>();
ctrlNeighbor.SkipWatchAdToExtendInvite();

}}
}
