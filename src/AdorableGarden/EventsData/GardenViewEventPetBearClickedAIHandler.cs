/*
 * Routes a click on the pet bear to the controller for the active pet event type. This happens
 * only when a pet event is active and the game's stored event id refers to an active event.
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
public partial class GardenViewEventPetBearClickedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
_ = (ViewEventPetBearClickedData)myEventData;
var eventDefActive = PetEventDef.GetActive();
if (eventDefActive == null) return;

var petEvent = PetEventDef.GetById(context.Game.petEventManager.eventId);
// If the stored event is missing or inactive, the click is dropped; this covers the case where a
// different event is active than the one saved.
if (petEvent == null || !petEvent.IsActive()) return; // different event activated

// The controller is chosen by the active definition's type.
var controller = PetEventController.GetPetEventController(eventDefActive.type);
controller.ClickBear(context);

}}
}
