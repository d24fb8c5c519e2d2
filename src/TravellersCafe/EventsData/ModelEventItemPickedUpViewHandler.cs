/*
 * Handles item pickups whose first reward is an event token with fly-up support. It plays one
 * fly-up per picked item, starting from that item's view, and waits for all of them before syncing
 * resource views for that spec type. Only the first fly-up shows a count, and that count is the
 * sum over all items; the rest play as currency fly-ups without a value string.
 */
using System.Collections;
using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.Util;

using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventItemPickedUpViewHandler : ModelEventViewHandler
    {
       protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventItemPickedUpData myEventData = (ModelEventItemPickedUpData)eventData;

            // Only the first item is checked for a reward, and its spec type decides the handling
            // for the whole batch.
            if (myEventData == null
                || myEventData.items == null
                || myEventData.items.Length == 0
                || myEventData.items[0].reward == null)
            {
                yield break;
            }

            SkyDebug.Log("[ModelEventItemPickedUpViewHandler].Play: Item: " + myEventData.items[0].templateId);

            LootGainSubView lootGainView = coreGameView.GetSubView<LootGainSubView>();
            var specType = myEventData.items[0].reward.specType;
            if (specType.IsEventToken() && lootGainView.IsSupportFlyUpLootGain(specType))
            {
                AudioTrigger.PlaySound("SFX_ItemPickUp");
                // Combine some flyup (Currency for example without feedback)
                var flyupCount = 0; // There are in screen flyup
                // Rewards with drop counts of 3 and 2 sum to 5, so the first fly-up shows "+5"
                // after rounding to a whole number.
                SkyNum totalDropCount = SkyNum.Zero;
                foreach (var item in myEventData.items)
                {
                    totalDropCount += item.reward.dropCount;
                }
                
                foreach (var item in myEventData.items)
                {
                    CafeObjectView cafeObjectView = coreGameView.GetCafeObjectViewByInstanceId<CafeObjectView>(item.GetInstanceId());
                    Vector2 flyFromWorldPos = cafeObjectView.transform.position;

                    // flyupCount works as a pending counter: each fly-up adds one here, its
                    // completion callback subtracts one, and the wait below ends when the counter
                    // is back at zero.
                    flyupCount++;

                    // With count per flyup
                    var withCount = flyupCount <= 1;

                    string countString = null;
                    if (withCount)
                    {
                        using (var countStringBuilder = StringBuild.Get())
                        {
                            countStringBuilder.Append("+").Append(StringUtil.ToString(totalDropCount.RoundToLong()));
                            countString = countStringBuilder.ToString();
                        }
                    }
                    
                    lootGainView.PlayFlyUpLootGain(coreGameView, item.reward, null,
                        new LootGainSubView.FlyupOptions(flyFromWorldPos,
                            useCurrencyFlyUp: !withCount, flyupValueString: countString), () =>
                        {
                            flyupCount--;
                        });
                }
                
                while (flyupCount > 0)
                {
                    yield return null;
                }

                // Runs only after every fly-up has reported completion.
                ViewUtil.SyncAllResourceViewsBySpecType(coreGame, coreGameView, specType);
            }
        }
    }
}
