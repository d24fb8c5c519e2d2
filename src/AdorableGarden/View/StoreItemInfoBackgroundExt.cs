/*
 * Loads the visual background for an offer. The offer's generator supplies a prefab, which is
 * placed under the anchor and initialized by the generator; the anchor is unloaded when no prefab
 * exists. The layout element is then sized from the background's size times layoutScale, and any
 * StoreItemInfo on the background is initialized with the same offer.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoBackgroundExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoBackground info) {
            StoreOfferBackground background = null;
            if (info.anchor != null) {
                SkyOfferGenerator generator = SkyOfferGenerator.GetGeneratorByOfferId(info.Offer?.id);
                var prefab = generator?.GetStoreOfferPrefab();
                if (prefab != null) {
                    info.anchor.SetPrefab(prefab);
                    background = info.anchor.AddOrGetChild<StoreOfferBackground>();
                    generator.InitializeStoreOfferBackground(game, gameView, background);
                } else {
                    info.anchor.Unload();
                }
            } else {
                info.anchor?.Unload();
            }

            if (background != null) {
                if (info.layoutElement != null) {
                    // For example, a background of 400 by 300 with layoutScale 0.5 gives a
                    // preferred size of 200 by 150.
                    float preferredWidth = background.size.x * info.layoutScale;
                    float preferredHeight = background.size.y * info.layoutScale;
                    info.layoutElement.preferredWidth = preferredWidth;
                    info.layoutElement.preferredHeight = preferredHeight;
                }

                StoreItemInfo storeItemInfo = background.GetComponent<StoreItemInfo>();
                if (storeItemInfo != null) {
                    storeItemInfo.Initialize(game, gameView, info.Offer);
                }
            }
        }
    }
}
