/*
 * Plays the visible side of a change in a resource amount. After logging, it stops early for
 * events marked for custom loot-gain display or coming from the "IAP_PURCHASE" context. Otherwise
 * it notifies the heads-up display. For gains the loot-gain sub view supports, it plays fly-up
 * animations, either one per source object or one from a world position, and waits for them to
 * finish. Last, it pushes the new value into every HUD resource view of that resource type.
 */
using System.Collections;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventResourceUpdatedViewHandler : ModelEventViewHandler
    {
        
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var resourceUpdateData = (ModelEventResourceUpdatedData) eventData;
            if (resourceUpdateData == null)
                yield break;

            SkyDebug.Log($"[ModelEventResourceUpdatedViewHandler].Play: {resourceUpdateData.specType} {resourceUpdateData.oldValue} => {resourceUpdateData.newValue}");
            
            // This early exit also skips the HUD resource-view update at the end, so those views
            // are not refreshed here for such events.
            if (resourceUpdateData.isCustomLootGainView || resourceUpdateData.fromContext == "IAP_PURCHASE")
                yield break;
            
            coreGameView.GetSubView<HeadsUpDisplaySubView>()?.OnModelEventResourceUpdated(resourceUpdateData);
            var lootGainSubView = coreGameView.GetSubView<LootGainSubView>();
            var changeAmount = resourceUpdateData.newValue - resourceUpdateData.oldValue;
            // Only increases get a fly-up. For example, old 10 and new 15 give changeAmount 5,
            // while a drop or no change goes straight to the HUD update.
            if (0 < changeAmount && lootGainSubView.IsSupportFlyUpLootGain(resourceUpdateData.specType))
            {
                if (resourceUpdateData.from != null && resourceUpdateData.from.Length != 0)
                {
                    AudioTrigger.PlaySound("SFX_ItemPickUp", 0f);
                    // flyupCount rises as each fly-up starts and each completion callback lowers
                    // it, so the wait below ends once all have finished. With three sources the
                    // count reaches 3 and falls back to 0.
                    var flyupCount = 0;
                    foreach (var origin in resourceUpdateData.from)
                    {
                        // Each source's screen position is taken from its cafe object view, found
                        // by instance id in the whole game view.
                        var fromWorldPos = (Vector2)coreGameView.GetCafeObjectViewByInstanceId<CafeObjectView>(origin.GetInstanceId()).transform.position;
                        // Only the first fly-up gets the "+amount" label, and only the later ones
                        // pass true as the fifth option.
                        var isFirstTime = ++flyupCount <= 1;
                        var label = (string) null;
                        if (isFirstTime)
                        {
                            // The builder is disposed by the using block once the label string has
                            // been taken from it.
                            using (var sb = StringBuild.Get())
                            {
                                sb.Append("+").Append(StringUtil.ToString(changeAmount, null, false, 2.2f));
                                label = sb.ToString();
                            }
                        }
                        
                        lootGainSubView.PlayFlyUpLootGain(coreGameView, resourceUpdateData.specType, changeAmount, resourceUpdateData.newValue, new LootGainSubView.FlyupOptions(
                            fromWorldPos,
                            null,
                            null,
                            true,
                            !isFirstTime,
                            label,
                            false
                        ), () => { flyupCount--; });
                    }

                    while (flyupCount > 0)
                        yield return null;
                }
                else if (resourceUpdateData.useFromWorldPos)
                {
                    // This single fly-up starts from the event's own world position and is awaited
                    // through its completion flag.
                    var isFlyUpDone = false;
                    lootGainSubView.PlayFlyUpLootGain(coreGameView, resourceUpdateData.specType, changeAmount, resourceUpdateData.newValue, new LootGainSubView.FlyupOptions(
                        resourceUpdateData.fromWorldPos,
                        null,
                        null,
                        false,
                        false,
                        null,
                        true
                    ), () => { isFlyUpDone = true; });

                    while (!isFlyUpDone)
                        yield return null;
                }
            }
            
            // This runs after any fly-up wait, so the displayed value changes only once the
            // animations have finished. The event's createdAt is passed along with the new value.
            foreach (var resourceView in coreGameView.GetSubView<HeadsUpDisplaySubView>().GetResourceViewsBySpecType(resourceUpdateData.specType))
            {
                resourceView.UpdateResource(resourceUpdateData.newValue, resourceUpdateData.createdAt);
            }
            
            
        }
    }
}
