/*
 * Forwards a lootbox-open request to the lootbox sub-controller, passing the event's key count as
 * the cost to consume. The opening itself and its outcome are left to that controller.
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
public partial class GardenViewEventLootBoxOpenRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventLootBoxOpenRequestedData eventData = (ViewEventLootBoxOpenRequestedData)myEventData;
SkyDebug.Log("[GardenViewEventLootBoxOpenRequestedAIHandler].ExecuteInternal Open Loot boxes");
var controller = context.Ai.GetAISubController<LootboxGardenAISubController>();
// The keys value is passed on without any check here, so any validation of the amount rests on
// ConsumeCostToOpenLootbox.
controller.ConsumeCostToOpenLootbox(eventData.keys);
}}
}
