/*
 * Rerolls the current pet loot choice and pays its cost through the logic context. It first checks
 * that the request targets the current event pet.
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
public partial class GardenViewEventPetLootChoiceRerollAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventPetLootChoiceRerollData eventData = (ViewEventPetLootChoiceRerollData)myEventData;

// A mismatched template id throws UnityException before any cost is consumed. When there is no
// event pet, the right side is null, so any non-null payload id also throws.
if (eventData.petTemplateId != context.game.petEventManager.eventPet?.templateId)
  throw new UnityEngine.UnityException($"[GardenViewEventPetLootChoiceRerollAIHandler].ExecuteInternal Not current event pet: {eventData.petTemplateId}");

context.ConsumeCostAndRerollCurrentLootChoice();

}}
}
