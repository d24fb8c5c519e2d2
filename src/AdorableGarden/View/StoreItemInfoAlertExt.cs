/*
 * Shows the offer's alert marker when ViewStoreUtil reports enough resources for a non-premium
 * offer, and unloads the marker on unload; a missing anchorAlert is ignored.
 */
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoAlertExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoAlert info) {
            if (info.anchorAlert != null) {
                bool isHaveEnough = ViewStoreUtil.IsHaveEnoughForNonPremiumOffer(game, info.Offer);
                info.anchorAlert.AddOrRemoveChild(isHaveEnough);
            }
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, StoreItemInfoAlert info) {
            info.anchorAlert?.Unload();
        }
    }
}
