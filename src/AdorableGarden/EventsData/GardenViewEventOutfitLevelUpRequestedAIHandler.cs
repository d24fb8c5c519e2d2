/*
 * Forwards an outfit level-up request to the outfit sub-controller with the event's outfit
 * template id.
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
public partial class GardenViewEventOutfitLevelUpRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventOutfitLevelUpRequestedData eventData = (ViewEventOutfitLevelUpRequestedData)myEventData;

var ctrlOutfit = context.Ai.GetAISubController<OutfitGardenAISubController>();
// Any cost checks and the level change itself happen inside LvlUpOutfit; this handler adds no
// checks of its own.
ctrlOutfit.LvlUpOutfit(eventData.outfitTemplateId);

}}
}
