/*
 * Adopts the current pet by calling AdoptPet on the logic context once the payload type is
 * confirmed.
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
public partial class GardenViewEventPetAdoptRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
_ = (ViewEventPetAdoptRequestedData)myEventData;

var ctrlPetEvent = context.Ai.GetAISubController<PetEventGardenAISubController>();
// The payload carries no fields this handler reads, so adoption takes no arguments.
context.AdoptPet();

}}
}
