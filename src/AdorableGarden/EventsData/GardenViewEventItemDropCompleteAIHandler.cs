/*
 * Finishes an item drop. If the dropped item carries a chest, its loot flies up from the item's
 * screen position, either as one unit of the chest's spec type or as the full chest. The item is
 * then picked up in the game model whether or not it had a chest.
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
public partial class GardenViewEventItemDropCompleteAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventItemDropCompleteData eventData=(ViewEventItemDropCompleteData)myEventData;
var itemView = context.view.GetSubView<ItemsSubView>().GetItemView(eventData.itemInstanceId);
// Items without a chest skip the animation but are still picked up below.
var itemChest = itemView.Item?.chest;
if (itemChest != null)
{
    var lootViewPos = context.view.GetSubView<CameraSubView>().targetCamera.WorldToScreenPoint(itemView.GetPositionInWorldSpace());
    var lootGainView = MetaManager.instance.view.GetSubView<LootGainSubView>();
    // When isSingleFlyUp is set, the fly-up shows IdleNum.one of the chest's spec type instead of
    // the chest's full contents.
    if (eventData.isSingleFlyUp)
    {
        lootGainView.FlyUpLoot(context.Game, context.View, itemView.Item.chest.specType, IdleNum.one, lootViewPos, null, null, true);
    }
    else
    {
        lootGainView.FlyUpLoot(context.Game, context.View, itemView.Item.chest, lootViewPos);
    }
}
// Runs after the fly-up has been set up from the item view.
context.Game.PickUpItem(eventData.itemInstanceId);
}}
}
