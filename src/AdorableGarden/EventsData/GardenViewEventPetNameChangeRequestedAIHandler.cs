/*
 * Renames a pet through the logic context. It chooses the overload by whether the event targets
 * the event pet or a pet identified by template id.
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
public partial class GardenViewEventPetNameChangeRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventPetNameChangeRequestedData eventData = (ViewEventPetNameChangeRequestedData)myEventData;

var ctrlPetEvent = context.Ai.GetAISubController<PetEventGardenAISubController>();

// The event-pet path passes the name with false as a second argument; the other path passes the
// template id first, then the name.
if (eventData.isEventPet)
  context.ChangePetNameOnly(eventData.name, false);
else
  context.ChangePetNameOnly( eventData.templateId, eventData.name);
}}
}
