/*
 * Claims an item box by finding the garden template floor whose item box definition matches the
 * event's box id. It reads that floor's crate count, claims the box in the game model and flies
 * the crates up from the box view. Only the first matching floor is handled; if no floor matches,
 * nothing happens.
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
using Miraren.Numeric;
using I2.Loc;

namespace Miraren.AdorableGarden.EventsData
{
public partial class GardenViewEventItemBoxClaimAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventItemBoxClaimData eventData = (ViewEventItemBoxClaimData)myEventData;

var gardenTemplate = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
int numFloors = gardenTemplate.GetNumFloors();
//iterate over floors in template
for (int i = 0; i < numFloors; i++)
{
  var floorDef = gardenTemplate.GetFloorDefByIndex(i);
  // The null-conditional lets floors without an item box definition pass safely through the
  // comparison, since their id reads as null and does not match.
  if(floorDef.itemBoxDef?.itemBoxId==eventData.itemBoxId)
  {
    //find numcrates
    var numCrates = context.Game.floorManager.GetFloor(floorDef.defId).itemBoxManager
                    .GetOrAddItemBox(eventData.itemBoxId).numItems;
    
    // The crate count is captured before ClaimItemBox runs, so the animation uses the value as it
    // stood before the claim.
    SkyDebug.Log("[GardenViewEventItemBoxClaimAIHandler].ExecuteInternal Claim Item Box "+eventData.itemBoxId);
    context.Game.ClaimItemBox(floorDef.defId, eventData.itemBoxId);


    var itemBoxView = context.View.GetSubView<ItemsSubView>().GetItemBoxView(eventData.itemBoxId);
    var lootGainView = MetaManager.instance.view.GetSubView<LootGainSubView>();
    var crateViewPos = context.View.GetPositionInScreenSpace(itemBoxView.transform.position);
    // The crates fly up as the box definition's spec type, with the count wrapped in an IdleNum,
    // starting from the box's screen-space position.
    lootGainView.FlyUpLoot(context.Game, context.View, floorDef.itemBoxDef.specType, new IdleNum(numCrates), crateViewPos, null, null, true);
    
    // Returning here stops the scan at the first floor whose box id matches.
    return;
  }
}

}}
}
