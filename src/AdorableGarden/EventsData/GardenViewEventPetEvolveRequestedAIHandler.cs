/*
 * Evolves the current event pet by one step through the pet event sub-controller, passing the
 * logic context along.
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
public partial class GardenViewEventPetEvolveRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
_ = (ViewEventPetEvolveRequestedData)myEventData;

var ctrlPetEvent = context.Ai.GetAISubController<PetEventGardenAISubController>();
// Each request evolves the pet once; more evolutions need more events.
ctrlPetEvent.EvolvePetOnce(context);

}}
}
