/*
 * Pays out rewards at a placement point through AIUtil.Pay and finishes in the same update. When
 * autoPickupSec is above 0, a coroutine on the view picks up the returned items after that delay.
 * The delay runs on frame time, separate from the action, which is already done.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class AIActionPayController : AIActionController
    {
        override public void OnUpdate(GameLogicContext context, AIAction action, float deltaTime, Model.Unit unit)
        {
            var myAction = action as AIActionPay;

            var l = AIUtil.Pay(
                    context,
                    unit,
                    myAction.placementId,
                    myAction.rewards,
                    myAction.groupId,
                    myAction.prop);

            if (myAction.autoPickupSec > 0f)
            {
                // The coroutine uses Time.deltaTime, not the AI deltaTime. Example: autoPickupSec
                // 2 picks up after about two seconds of frames.
                context.view.StartCoroutine(AutoPickup(context, l, myAction.autoPickupSec));
            }

            myAction.status = AIActionStatus.Done;
        }


        private IEnumerator AutoPickup(GameLogicContext context, List<Item> items, float pickupSec)
        {
            while (pickupSec > 0f)
            {
                pickupSec -= Time.deltaTime;
                yield return null;
            }

            for (int i = 0; i < items.Count; ++i)
            {
                // Items are looked up again by instance id. Any no longer found are skipped, so
                // only items still present are picked up.
                var item = context.game.itemsManager.GetItemById(items[i].instanceId);
                if (item != null)
                {
                    ViewEventItemPressedAIHandler.PickUpItem(item, context);
                }
            }
        }
    }
}
