/*
 * Drives one HUD resource counter. On initialize it reads the count from a source chosen by the
 * spec type's category, then registers the view with the HUD and, when there is a receiver, with
 * the loot-gain sub-view; OnUnload undoes both registrations. Loot deliveries add to the shown
 * count one gain at a time and can end by setting an exact final count. UpdateResource drops
 * updates no newer than the last one it applied, so out-of-order events cannot roll the count
 * back. The store button opens the store for the type, or the general store when there is none.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using DG.Tweening;
using Miraren.TravellersCafe.Model;
using TMPro;

namespace Miraren.TravellersCafe.View {
public static class UIResourceViewController
{
    public static void OnInitialize(CoreGame game, CoreGameView gameView, UIResourceView resourceView) {
        if (resourceView.uiResource != null) {
            SpecType specType = resourceView.uiResource.specType;
            long resCount = 0;
            // Resources and inventory come from game counts, event tokens and consumables from the
            // live event manager, and anything else is a perk value rounded to a long.
            if (specType.IsResource() || specType.IsInventory()) {
                resCount = game.GetResourceCount(specType);
            }
            else if (specType.IsEventToken()) {
                resCount = game.liveEventManager.GetTokenCount(specType);
            }
            else if (specType.IsEventConsumable()) {
                resCount = game.liveEventManager.GetConsumableCount(specType).RoundToLong();
            }
            else {
                resCount = game.CountPerkValue(specType).RoundToLong();
            }
            resourceView.uiResource.SetResource(specType);
            resourceView.uiResource.SetCount(resCount);
        }

        // The view registers with the HUD even when uiResource is null.
        gameView.GetSubView<HeadsUpDisplaySubView>().RegisterResourceView(resourceView);

        if (resourceView.lootGainReceiver != null) {
            gameView.GetSubView<LootGainSubView>()?.RegisterLootGainReceiver(resourceView.lootGainReceiver);
        }
    }

    public static void OnUnload(UIResourceView resourceView) {
        resourceView.uiResource?.Unload();
        // Unregisters through the view's stored GameView; when there is none, unregistering is
        // skipped.
        if (resourceView.GameView != null) {
            resourceView.GameView.GetSubView<HeadsUpDisplaySubView>().UnregisterResourceView(resourceView);
            if (resourceView.lootGainReceiver != null) {
                resourceView.GameView.GetSubView<LootGainSubView>()?.UnregisterLootGainReceiver(resourceView.lootGainReceiver);
            }
        }
    }

    public static void OnLootReceived(UIResourceView resourceView, int gainCount) {
        // Adds to the displayed count, not the model count, so the counter steps up with each
        // delivered gain. OnLootReceiveEnd can then set the exact total.
        resourceView.uiResource.SetCount(resourceView.uiResource.count + gainCount);
    }

    public static void OnLootReceiveEnd(UIResourceView resourceView, long? endCount) {
        if (endCount != null) {
            resourceView.uiResource.SetCount(endCount.Value);
        }
    }

    public static UIResource UpdateResource(CoreGame game, CoreGameView gameView, UIResourceView resourceView, long resourceCount, DateTimeOffset eventTime) {
        // An equal timestamp is rejected as well. Example: after an update at time T, a second one
        // at T or earlier returns the current uiResource unchanged.
        if (resourceView.LatestUpdateEventTime >= eventTime) {
            return resourceView.uiResource;
        }
        resourceView.LatestUpdateEventTime = eventTime;

        return resourceView.uiResource.SetCount(resourceCount);
    }

    public static StoreOverlay OnStoreOpenButtonClick(CoreGame game, CoreGameView gameView, UIResourceView resourceView) {
        StoreOverlay storeOverlay = StoreOverlayController.OpenStoreBySpecType(game, gameView, resourceView.GetSpecType());
        // Falls back to the general store when no store matches the spec type.
        if (storeOverlay == null) {
            storeOverlay = StoreOverlayController.OpenStore(game, gameView);
        }
        return storeOverlay;
    }

}

}
