/*
 * Animates barn items flying into the barn when an event reports that the barn total rose. It does
 * nothing when the total stayed the same or fell. One sender object is cached on the game view
 * under a fixed key and reused across events. The start point is either a world position carried
 * by the event or the average position of the source objects' views. The coroutine stays suspended
 * until SendItem's completion callback fires, and the receiver is passed as a callback, so
 * SendItem resolves it rather than this handler.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventBarnItemUpdatedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData myEventData)
        {
            var barnItemData = myEventData as ModelEventBarnItemUpdatedData;

            // A wrong event type and a count that did not grow, such as 5 to 5 or 5 to 3, both end
            // the coroutine with no animation.
            if (barnItemData == null || barnItemData.newBarnTotalCount <= barnItemData.oldBarnTotalCount)
            {
                yield break;
            }

            // Barn item count increased
            string customViewKey = "SanctuaryBarnItemSender";
            SanctuaryBarnItemSender barnItemSender = coreGameView.GetCustomObject<SanctuaryBarnItemSender>(customViewKey);

            if (barnItemSender == null)
            {
                // Runs on first use only: the sender is instantiated, placed under the resources
                // UI parent without keeping its world position, and registered so that later
                // events find it through GetCustomObject.
                barnItemSender =
                    new SkyAssetPrefab(AssetLoadType.Resource, "sanctuary/ui/barn/prefabs",
                            "SanctuaryBarnItemSender").Instantiate<SanctuaryBarnItemSender>();
                barnItemSender.transform.SetParent(coreGameView.resourcesUiParent, false);
                coreGameView.AddCustomObject(customViewKey, barnItemSender.gameObject);
            }

            // Play Animation
            bool useFromPos = false;
            Vector2 fromPos = new Vector3();
            if (barnItemData.useFromWorldPos)
            {
                useFromPos = true;
                fromPos = barnItemData.fromWorldPos;
            }
            else if (barnItemData.from != null)
            {
                useFromPos = true;
                int count = 0;
                // Averages the positions of the non-null sources: views at (2,4) and (4,0) give
                // (6,4) / 2 = (3,2). If every entry is null, count stays 0, the division is
                // skipped, and fromPos stays at zero while useFromPos is already true.
                foreach (var ro in barnItemData.from)
                {
                    if (ro != null)
                    {
                        CafeObjectView roWorldView =
                            coreGameView.GetCafeObjectViewByInstanceId<CafeObjectView>(ro.GetInstanceId());

                        fromPos += (Vector2)roWorldView.transform.position;
                        count++;
                    }
                }

                if (count > 0)
                {
                    fromPos /= count;
                }
            }

            if (useFromPos)
            {
                var isDone = false;
                SanctuaryBarnItemSenderController.SendItem(coreGame, coreGameView, barnItemSender,
                    barnItemData.barnItemId, barnItemData.oldBarnTotalCount, barnItemData.newBarnTotalCount,
                    fromPos,
                    () => GetBarnItemReceiver(coreGame, coreGameView),
                    barnItemData.createdStamp, () =>
                    {
                        isDone = true;
                    });
                while (!isDone)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Follows the chain from settings slot id to decor slot view, receiver component and icon
        /// instance, and returns null as soon as any step is missing.
        /// </summary>
        SanctuaryBarnItemReceiver GetBarnItemReceiver(CoreGame game, CoreGameView gameView)
        {
            var customViewKey = CoreGameSettings.GetSettings().sanctuaryBarnDecorSlotId;
            var decorSlot = gameView.GetDecorSlotView(customViewKey);
            var barnItemReceiver = decorSlot?.GetDecorViewComp<DecorViewCompSanctuaryBarnItemReceiver>();

            if (barnItemReceiver?.iconInstance == null)
            {
                return null;
            }

            return barnItemReceiver.iconInstance.GetComponent<SanctuaryBarnItemReceiver>();
        }
    }
}
