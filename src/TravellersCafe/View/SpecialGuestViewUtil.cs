/*
 * Provides shared factories for special-guest dialogs. Each one creates an overlay instance from a
 * prefab and does only basic setup: an ad-cost display for watch-ads dialogs, or accept and reject
 * callbacks for confirm dialogs. Neither method opens the dialog, so callers must call Open
 * themselves.
 */
using Miraren.Ads;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestViewUtil
    {
        public static SpecialGuestWatchAdsDialog InstantiateWatchAdsDialog(
            CoreGame game, CoreGameView gameView,
            SkyAssetPrefab dialogPrefab)
        {
            SpecialGuestWatchAdsDialog dialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SpecialGuestWatchAdsDialog>(dialogPrefab, null, true, null);

            UIResource result = dialog.uiAdsCost;
            // Prefabs without an ad-cost element are still valid. The cost is only set up when the
            // field is present.
            if (result != null)
            {
                result.Initialize(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.SpecialRewards));
            }
            
            return dialog;
        }

        public static SpecialGuestConfirmDialog InstantiateConfirmDialog(
            SkyAssetPrefab dialogPrefab, System.Action acceptedCallback, System.Action rejectedCallback)
        {
            SpecialGuestConfirmDialog dialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SpecialGuestConfirmDialog>(dialogPrefab, null, true, null);

            dialog.AcceptedCallback = acceptedCallback;
            dialog.RejectedCallback = rejectedCallback;

            return dialog;
        }
    }
}
