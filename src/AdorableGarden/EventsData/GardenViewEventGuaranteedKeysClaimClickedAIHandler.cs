/*
 * Handles the view event raised when the guaranteed-keys claim is clicked, by handing the claim of
 * the featured lootbox's guaranteed rewards to the logic context.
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
public partial class GardenViewEventGuaranteedKeysClaimClickedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
// The discard cast confirms the payload type; a payload of another type throws
// InvalidCastException before any claim happens.
_ = (ViewEventGuaranteedKeysClaimClickedData)myEventData;
context.ClaimFeaturedLootboxOpenGuaranteedRewards();
}}
}
