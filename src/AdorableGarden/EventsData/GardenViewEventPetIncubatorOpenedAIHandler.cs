/*
 * When the pet incubator view opens, marks the pet event as opened and notifies the controller for
 * that event's type.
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
public partial class GardenViewEventPetIncubatorOpenedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){

// Unlike the other handlers, this one never casts the payload, so it accepts any event data.
var petEvent = PetEventDef.GetById(context.Game.petEventManager.eventId);
if (petEvent == null) return;

var controller = PetEventController.GetPetEventController(petEvent.type);
// With no event definition, or no controller for its type, the handler returns before
// wasEventOpened is set.
if (controller == null) return;

context.game.petEventManager.wasEventOpened = true;
controller.OnViewEventPetIncubatorOpened(context);

}}
}
