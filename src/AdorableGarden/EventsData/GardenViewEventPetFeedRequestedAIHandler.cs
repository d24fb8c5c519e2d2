/*
 * Feeds pet food to the event pet through the pet event sub-controller, using the amount from the
 * event.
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
public partial class GardenViewEventPetFeedRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
    ViewEventPetFeedRequestedData eventData = (ViewEventPetFeedRequestedData)myEventData;
    var ctrlPetEvent = context.Ai.GetAISubController<PetEventGardenAISubController>();
    // The amount is cast to double and then to int, which truncates toward zero; for example, 3.9
    // becomes 3 and -2.5 becomes -2.
    ctrlPetEvent.FeedPetFood((int)(double)eventData.amt);
}}
}
