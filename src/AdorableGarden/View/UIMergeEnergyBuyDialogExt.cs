/*
 * Runs the merge event's energy-purchase dialog. OpenEnergyBuyDialog creates it as an overlay.
 * Initialize fills the unit info with the active event's special order unit and asks the store to
 * refresh. When the store-updated event arrives, SyncToLatestOffers binds the first ad-cost offer
 * and the first gem-cost offer to the two claim buttons. The click handlers request purchases
 * through ViewStoreUtil. AdsOffer and GemOffer are the state shared by the sync, click and
 * purchase handlers. The dialog closes itself when the merge event id is cleared or when either
 * bound offer is bought.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class UIMergeEnergyBuyDialogExt
    {
        // Module
        public static UIMergeEnergyBuyDialog OpenEnergyBuyDialog(HouseGame game, HouseGameView gameView)
        {
            // The prefab is loaded from the shared merge-event DLC asset path.
            SkyAssetPrefab energyBuyDialogPrefab = new SkyAssetPrefab(AssetLoadType.DLC, "event/merge/shared/prefabs", "UIMergeEnergyBuyDialog");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            UIMergeEnergyBuyDialog energyBuyDialog = overlaySubView.Create<UIMergeEnergyBuyDialog>(energyBuyDialogPrefab);
            // Initialize runs before Open, so the unit info is filled before the overlay is shown.
            energyBuyDialog.Initialize(game, gameView);
            overlaySubView.Open(energyBuyDialog);

            return energyBuyDialog;
        }

        // Life cycle
        public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog)
        {
            string orderUnitTemplateId = MergeEventController.GetActiveMergeEventController(game).GetSpecialOrderUnitTemplate();
            // Offers are not bound here. The store update requested below leads to
            // OnModelEventSkyStoreUpdated, which calls SyncToLatestOffers. Until that arrives,
            // AdsOffer and GemOffer stay null and both claim handlers do nothing.
            dialog.unitInfo.Initialize(game, gameView, orderUnitTemplateId);

            // Offer bundles
            gameView.ViewEventSkyStoreUpdateRequested?.Invoke(EventDataPool.instance.GetViewEventSkyStoreUpdateRequestedData());
        }

        /// <summary>
        /// Child views are unloaded with null-conditional calls, because any of them may be
        /// missing. The offer references are then cleared.
        /// </summary>
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog)
        {
            dialog.unitInfo?.Unload();
            dialog.adClaimButton?.Unload();
            dialog.gemClaimButton?.Unload();
            dialog.AdsOffer = null;
            dialog.GemOffer = null;
        }

        public static void OnClose(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog)
        {
        }

        /// <summary>
        /// The ad offer is requested directly, with only a confirmation step and no balance check.
        /// </summary>
        public static void OnClaimButtonClick(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog)
        {
            // UIHudStoreOffer.HandlePurchase
            if (dialog.AdsOffer != null)
            {
                ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, dialog.AdsOffer.id);
            }
        }

        /// <summary>
        /// The gem offer is first checked against the player's balance. Because of the
        /// short-circuit, the check is skipped when GemOffer is null, and the purchase is requested
        /// only when the check returns true.
        /// </summary>
        public static void OnPremiumClaimButtonClick(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog)
        {
            // UIHudStoreOffer.HandlePurchase
            bool isPurchase = dialog.GemOffer != null &&
                ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, dialog.GemOffer.cost, null);
            if (isPurchase)
            {
                ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, dialog.GemOffer.id);
            }
        }

        // ModelEvent
        public static void OnModelEventMergeEventIdChanged(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog, ModelEventMergeEventIdChangedData eventData)
        {
            // Only a null or empty new id closes the dialog. A change to a different non-empty
            // event id leaves it open.
            if (string.IsNullOrEmpty(eventData.newId))
            {
                // It must be closed at the same time as the event ended.
                dialog.RequestClose();
            }
        }

        public static void OnModelEventMergeEnergyChanged(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog, ModelEventMergeEnergyChangedData eventData)
        {
        }

        public static void OnModelEventSkyStoreUpdated(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog, ModelEventSkyStoreUpdatedData eventData)
        {
            // Each store update rebinds both offers from scratch.
            SyncToLatestOffers(game, gameView, dialog);
        }

        public static void OnModelEventSkyStorePurchased(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog, ModelEventSkyStorePurchasedData eventData)
        {
            // Only a purchase of one of the two bound offers closes the dialog. Purchases of other
            // offers are ignored.
            if (eventData.offerId == dialog.AdsOffer?.id ||
                eventData.offerId == dialog.GemOffer?.id)
            {
                dialog.RequestClose();
            }
        }

        // Internal
        private static void SyncToLatestOffers(HouseGame game, HouseGameView gameView, UIMergeEnergyBuyDialog dialog)
        {
            // Both offers are reset so that each pass picks the first match again rather than
            // keeping a stale one.
            dialog.AdsOffer = null;
            dialog.GemOffer = null;

            // Offer bundles
            foreach (var offerSet in game.storeManager.skyStoreData.mergeEnergySets)
            {
                foreach (var offer in offerSet.offers)
                {
                    // UICostButton
                    UICostButton claimButton = null;
                    // Scanning goes across all sets in order, and the first ad-cost offer wins.
                    // Later ad offers leave claimButton null and are skipped. Offers with a null
                    // cost match neither branch. If no ad offer exists, adClaimButton's visibility
                    // is not touched by this method.
                    if (offer.cost?.specType == SpecType.Ad && dialog.AdsOffer == null)
                    {
                        claimButton = dialog.adClaimButton;
                        dialog.AdsOffer = offer;
                    }
                    else if (offer.cost?.specType == SpecType.Gem && dialog.GemOffer == null)
                    {
                        claimButton = dialog.gemClaimButton;
                        dialog.GemOffer = offer;
                    }

                    // Hide the offer after purchase.
                    if (claimButton != null)
                    {
                        // A negative maxPurchaseCount means unlimited. For example, with a max of
                        // 3, bought 2 shows the button and bought 3 hides it. A hidden offer still
                        // stays bound in AdsOffer or GemOffer.
                        if (offer.maxPurchaseCount < 0 || offer.boughtCount < offer.maxPurchaseCount)
                        {
                            claimButton.gameObject.SetActive(true);
                            claimButton.Initialize(game, gameView, offer.cost, null);
                            // The label uses the drop count of the offer's first buy entry, so
                            // each shown offer needs at least one buy entry.
                            claimButton.GetButtonText().SetText((string)new Localize.StringParamLoc(I2.Loc.ScriptLocalization.Common.AddCount, offer.buy[0].dropCount), true);
                        }
                        else
                        {
                            claimButton.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
