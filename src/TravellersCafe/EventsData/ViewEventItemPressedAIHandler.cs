/*
 * Picks up a pressed item together with every item that shares its group id. Rewards of the same
 * resource type across the group are added up and granted as one chest. The view is then told
 * which items were picked up, and each item is passed to the buff manager and removed from the
 * game.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventItemPressedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventItemPressedData) myEventData;
            SkyDebug.Log($"[CoreGameAI].OnViewItemPressed itemInstanceId: ${eventData.item?.instanceId} with templateId: ${eventData.item?.templateId}");
            if (eventData.item == null)
            {
                SkyDebug.LogWarning("[CoreGameAI].OnViewItemPressed Item or Reward is null");
                return;
            }

            PickUpItem(eventData.item, context);
        }

        public static void PickUpItem(Item item, GameLogicContext context)
        {
            var allItems = new List<Item>();
            // An item without a group id is picked up alone; otherwise the items manager supplies
            // the whole group.
            if (string.IsNullOrEmpty(item.groupId))
            {
                allItems.Add(item);
            }
            else
            {
                allItems = context.game.itemsManager.GetItemsByGroupId(item.groupId);
            }

            SkyNum totalCount = SkyNum.Zero;

            for ( var i = 0; i < allItems.Count; i++)
            {
                // Only rewards whose spec type matches the pressed item's reward are counted. For
                // example, two type A items worth 3 and 5 plus one type B item worth 2, pressed on
                // an A item, give a total of 8, and the B reward is not granted.
                if (item.reward != null && allItems[i].reward != null && allItems[i].reward.specType == item.reward.specType)
                {
                    totalCount += allItems[i].reward.dropCount;
                }
            }

            var allItemsArray = allItems.ToArray();
            if (item.reward != null)
            {
                // The chest is built from the pressed item's reward, with its drop count set to
                // the group total.
                var reward = new LootData.Chest(item.reward);
                reward.dropCount = totalCount;
                context.game.GrantLoot(reward, allItemsArray);
            }

            context.view.OnModelEventItemPickedUp(EventDataPool.instance.GetModelEventItemPickedUpData(allItemsArray));
            // Buff handling and removal happen for each item after the view has been notified, and
            // the notification uses the same array as the grant.
            for (var i = 0; i < allItems.Count; i++)
            {
                SpecialUnitsBuffManager.OnBuffItemPickedUp(context, allItems[i]);
                context.game.RemoveItem(allItems[i]);
            }
        }
    }
}
