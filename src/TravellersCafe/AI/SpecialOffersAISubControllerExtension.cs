/*
 * Keeps the store's special offers up to date by asking offer controllers, highest priority first,
 * which can generate: one popup offer, a seasonal list and a permanent list, all handed to the
 * game model. OnUpdate rebuilds permanent offers when they are missing or flagged dirty by an
 * unlock handler. OnUpdateFourFPS refreshes seasonal and popup offers, then decides whether to
 * show an alert marker on the HUD store button. Purchase turns an offer into a platform product id
 * for the store sub-manager, and GeneralStorePurchaseComplete maps confirmed product ids back to
 * offers and grants their loot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.View;
using Miraren.BundleVersion;
using Miraren.Numeric;
using Miraren;
using Chest = LootData.Chest;

//```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialOffersAISubControllerExtension) ENABLED START```
//```PROTECTED REGION END```

namespace Miraren.TravellersCafe.AI {

	public static class SpecialOffersAISubControllerExtension {
        //```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialOffersAISubController) ENABLED START```
        private const long PURCHASE_COUNT_PERIOD_SECS = 3153600000L;

        /// <summary>
        /// Set by every unlock event handler and cleared inside ForceUpdate_Permanent, so the next
        /// OnUpdate rebuilds permanent offers once; while offer generation is disabled by config
        /// the flag is never cleared and each OnUpdate calls the rebuild again.
        /// </summary>
        private static bool isPermanentDirty = false;
        /// <summary>
        /// True while the marker is attached under the store button's anchorOfferAvailable;
        /// ShowBigAlert and HideBigAlert are its only writers and change it together with the HUD.
        /// </summary>
        private static bool isShowingBigNewAlert = false;
        //```PROTECTED REGION END```

        public static void OnUpdate(GameLogicContext context, SpecialOffersAISubController subController, float deltaTime) {
		//```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialOffersAISubController.OnUpdate) ENABLED START```
            if (context.game.generalStoreManager.permanentOffers == null || isPermanentDirty) {
                // Permanent offers depend on what the player has unlocked, so an unlock event
                // forces a rebuild here.
                ForceUpdate_Permanent(context, subController);
            }

            // Opening the store while the marker shows removes it and records the open time, and
            // that time starts the cooldown checked in OnUpdateFourFPS_ShowBigNewAlert before the
            // marker may show again.
            if (isShowingBigNewAlert && MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is StoreOverlay) {
                HideBigAlert(context);
                context.game.generalStoreManager.lastOpenStoreWithSoftPopup = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            }
        //```PROTECTED REGION END```
        }

        public static void OnUpdateFourFPS(GameLogicContext context, SpecialOffersAISubController subController) {
		//```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialOffersAISubController.OnUpdateFourFPS) ENABLED START```
            UpdateFourFPS_Daily(context, subController);
            // Seasonal offers are refreshed first, then the popup, whose regeneration also
            // rebuilds permanent offers; the alert check runs last and reads the permanent list.
            UpdateFourFPS_PopUp(context, subController);

            OnUpdateFourFPS_ShowBigNewAlert(context, subController);
        //```PROTECTED REGION END```
        }

        //```PROTECTED REGION ID(Miraren.TravellersCafe.AI.SpecialOffersAISubController) ENABLED START```
        private static void OnUpdateFourFPS_ShowBigNewAlert(GameLogicContext context, SpecialOffersAISubController subController) {
            // With popups disabled by config the marker is neither shown nor hidden here.
            if (!ConfigUtil.IsOfferShowPopUps()) {
                return;
            }
            if (isShowingBigNewAlert) {
                // A shown marker is withdrawn as soon as a tutorial lock or any overlay takes the
                // front; unlike the store case in OnUpdate no open time is recorded, so the
                // cooldown is not restarted.
                if (context.ai.tutorialAI.IsHaveTutorialLock() || MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null) {
                    HideBigAlert(context);
                }
                return;
            }

            // Both an empty name and the literal "None" mean no tutorial is running; any other
            // value blocks the marker.
            if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial) && context.game.tutorialManager.curTutorial != "None") {
                return;
            }

            // When MetaManager has no instance the null-coalescing treats the game as not loading.
            if (MetaManager.instance?.gameStateManager.isLoading ?? false) {
                return;
            }

            if (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null) {
                return;
            }

            if (context.game.generalStoreManager.isShowingSoftPopup) {
                return;
            }

            if (context.game.generalStoreManager.permanentOffers == null) {
                return;
            }

            // prevent annoying player so set a higher value
            SkyNum maxTeamExp = context.game.CountPerkValue(SpecType.MAX_TEAM_EXP);
            // Example: a MAX_TEAM_EXP perk total of 49 stops here, 50 lets the checks continue.
            if (maxTeamExp < 50) {
                return;
            }

            long currentTime = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // Example: if the store was last opened from the marker at time T, the marker stays
            // hidden until currentTime reaches T plus Utility.SECS_PER_HALF_DAY.
            if ((currentTime - context.game.generalStoreManager.lastOpenStoreWithSoftPopup) < Utility.SECS_PER_HALF_DAY) {
                return;
            }

            // Only permanent offers are checked; an unseen seasonal or popup offer alone never
            // raises the marker.
            if (!IsHaveUnseenPermanentOffer(context.game)) {
                return;
            }

            ShowBigAlert(context);
        }

        /// <summary>
        /// Flag and marker change together so isShowingBigNewAlert tracks the HUD; ShowBigAlert
        /// below does the reverse.
        /// </summary>
        private static void HideBigAlert(GameLogicContext context) {
            isShowingBigNewAlert = false;
            var headsUpDisplaySubView = context.view.GetSubView<HeadsUpDisplaySubView>();
            headsUpDisplaySubView.storeButton.anchorOfferAvailable.RemoveChild();
        }

        private static void ShowBigAlert(GameLogicContext context) {
            isShowingBigNewAlert = true;
            var headsUpDisplaySubView = context.view.GetSubView<HeadsUpDisplaySubView>();
            headsUpDisplaySubView.storeButton.anchorOfferAvailable.AddChild();
        }

        /// <summary>
        /// Decides whether UpdateFourFPS_PopUp must replace the popup: yes when none exists, no
        /// while it is unexpired, and for an expired one yes unless its controller is a final popup
        /// still to clear whose first offer was bought fewer than maxPurchaseCount times within
        /// PURCHASE_COUNT_PERIOD_SECS.
        /// </summary>
        private static bool IsNeedGeneratePopUp(CoreGame game) {
            // 1. if no popup data
            if (game.generalStoreManager.popupOffer == null) {
                return true;
            }

            // 2. if current offer still not expired, can still display
            if (!game.generalStoreManager.popupOffer.IsExpired()) {
                return false;
            }

            // 3. if current offer is final popup and user still did not buy all things that in it, continue show it
            SkyOfferController controller = SkyOfferController.GetControllerByOfferId(game.generalStoreManager.popupOffer.id);
            // Example: an expired final popup whose first offer allows 2 purchases and was bought
            // once keeps being shown; after the second purchase it is replaced.
            if (controller is SkyOfferPopupController && (controller as SkyOfferPopupController).IsShowFinalPopupToClear(game) && game.generalStoreManager.GetPurchaseCount(game.generalStoreManager.popupOffer.id, PURCHASE_COUNT_PERIOD_SECS) < game.generalStoreManager.popupOffer.offerRows[0].offers[0].maxPurchaseCount) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Dismissing a popup clears it only once it has expired, and does so through the model's
        /// UpdatePopupOffer instead of assigning the field.
        /// </summary>
        public static void OnLastChanceOfferDismissed(CoreGame game) {
            if (game.generalStoreManager.popupOffer == null) {
                return;
            }

            if (!game.generalStoreManager.popupOffer.IsExpired()) {
                return;
            }

            game.UpdatePopupOffer(null);
        }

        /// <summary>
        /// An offer set is unseen only when its id is in neither seen list, so being recorded under
        /// either type counts as seen.
        /// </summary>
        public static bool IsOfferUnseen(CoreGame game, string offerSetId) {
            if (!game.generalStoreManager.seenPermanentOffers.Contains(offerSetId) && !game.generalStoreManager.seenSeasonalOffers.Contains(offerSetId)) {
                return true;
            }
            return false;
        }

        public static bool IsHaveUnseenPermanentOffer(CoreGame game) {
            if (game.generalStoreManager.permanentOffers == null) {
                return false;
            }

            // Returns true at the first permanent set missing from seenPermanentOffers; an empty
            // list gives false.
            foreach (SkySpecialOfferSet offerSetInfo in game.generalStoreManager.permanentOffers) {
                if (!game.generalStoreManager.seenPermanentOffers.Contains(offerSetInfo.id)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Records that the player viewed an offer set: its new state becomes VIEWED, the popup is
        /// recorded in the seen list matching its controller's type, and a permanent set is
        /// recorded by id. Unknown ids are ignored.
        /// </summary>
        public static void OnSeeOffer(CoreGame game, string offerSetId) {
            SkySpecialOfferSetBase offer = game.GetStoreOfferSetById(offerSetId);
            if (offer == null) {
                return;
            }

            if (offer.isNewState != SkySpecialOfferNewState.VIEWED) {
                offer.SetIsNewState(SkySpecialOfferNewState.VIEWED);
            }

            // Only PERMANENT and SEASON popups are recorded here; other controller types are left
            // unrecorded.
            if (game.generalStoreManager.popupOffer?.id == offerSetId) {
                SkyOfferController controller = SkyOfferController.GetControllerByOfferId(offerSetId);
                if (controller.GetOfferType() == SkySpecialOfferType.PERMANENT) {
                    game.generalStoreManager.OnSeePermanentOffer(offerSetId);
                } else if (controller.GetOfferType() == SkySpecialOfferType.SEASON) {
                    game.generalStoreManager.OnSeeSeasonalOffer(offerSetId);
                }
            }

            if (game.generalStoreManager.permanentOffers == null) {
                return;
            }

            // A permanent set is recorded even when it is not the popup; the first id match ends
            // the search.
            foreach (SkySpecialOfferSet set in game.generalStoreManager.permanentOffers) {
                if (set.id == offerSetId) {
                    game.generalStoreManager.OnSeePermanentOffer(offerSetId);
                    return;
                }
            }
        }

        /// <summary>
        /// While seasonal offers exist and the first set is unexpired, only purchase counts are
        /// refreshed; otherwise, or when isForce is set, the list is regenerated from seasonal
        /// controllers by descending priority with sold-out sets moved to the end.
        /// </summary>
        private static void UpdateFourFPS_Daily(GameLogicContext context, SpecialOffersAISubController subController, bool isForce = false) {
            // Expiry is judged by the first set only, so the list is rebuilt as a whole rather
            // than set by set.
            if (!isForce && context.game.generalStoreManager.seasonalOffers != null && context.game.generalStoreManager.seasonalOffers.Count > 0 && !context.game.generalStoreManager.seasonalOffers[0].IsExpired()) {
                foreach (SkySpecialOfferSet offerInfo in context.game.generalStoreManager.seasonalOffers) {
                    SkyOfferController controller = SkyOfferController.GetControllerByOfferId(offerInfo.id);
                    controller.UpdatePurchaseCount(offerInfo, context.game);
                }
                return;
            }

            List<SkyOfferController> dailyOfferControllers = SkyOfferController.GetControllersByType(typeof(SkyOfferSeasonalController));
            // Descending order: with priorities 2 and 5, the comparer returns 3 when c1 is the 2,
            // so the 5 comes first.
            dailyOfferControllers.Sort((SkyOfferController c1, SkyOfferController c2) => {
                return c2.GetPriority(context.game) - c1.GetPriority(context.game);
            });

            List<SkySpecialOfferSet> daily = new List<SkySpecialOfferSet>();
            foreach (SkyOfferController controller in dailyOfferControllers) {
                if (controller.IsCanGenerate(context.game)) {
                    SkySpecialOfferSet set = controller.Generate(context.game);
                    daily.Add(set);
                }
            }

            List<SkySpecialOfferSet> soldOut = new List<SkySpecialOfferSet>();
            // Stable partition: i advances only when nothing was removed, because RemoveAt shifts
            // the next set into slot i. Example: [A sold out, B, C sold out, D] becomes [B, D, A,
            // C]. Only the first offer of the first row decides whether a set is sold out.
            for (int i = 0; i < daily.Count;) {
                SkySpecialOffer offer = daily[i].offerRows[0].offers[0];
                if (offer.boughtCount >= offer.maxPurchaseCount) {
                    soldOut.Add(daily[i]);
                    daily.RemoveAt(i);
                } else {
                    i++;
                }
            }
            daily.AddRange(soldOut);

            context.game.UpdateSeasonalOffers(daily);
        }

        /// <summary>
        /// Stores the server time and the offer id of the latest forced popup on the store manager.
        /// </summary>
        public static void OnForceShowPopup(CoreGame game, string offerSetId) {
            game.generalStoreManager.lastForceShowAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            game.generalStoreManager.lastForceShowOfferId = offerSetId;
        }

        /// <summary>
        /// Refreshes the live popup's purchase count, then, when IsNeedGeneratePopUp says so,
        /// replaces it with an offer from the highest-priority popup controller that can generate.
        /// </summary>
        private static void UpdateFourFPS_PopUp(GameLogicContext context, SpecialOffersAISubController subController) {
            if (!ConfigUtil.IsGenerateOffers()) {
                return;
            }

            // Only an unexpired popup gets its purchase count refreshed.
            if (context.game.generalStoreManager.popupOffer != null && !context.game.generalStoreManager.popupOffer.IsExpired()) {
                SkyOfferController controller = SkyOfferController.GetControllerByOfferId(context.game.generalStoreManager.popupOffer.id);
                controller.UpdatePurchaseCount(context.game.generalStoreManager.popupOffer, context.game);
            }

            if (!IsNeedGeneratePopUp(context.game)) {
                return;
            }

            // The old popup is cleared by direct assignment before selection, so if no controller
            // can generate, the popup stays null without UpdatePopupOffer being called.
            context.game.generalStoreManager.popupOffer = null;

            List<SkyOfferController> popupOfferControllers = SkyOfferController.GetControllersByType(typeof(SkyOfferPopupController));
            popupOfferControllers.Sort((SkyOfferController c1, SkyOfferController c2) => {
                return c2.GetPriority(context.game) - c1.GetPriority(context.game);
            });

            SkyOfferController selectedController = null;
            // The list is already sorted, so the first controller that can generate has the
            // highest priority.
            for (int i = 0; i < popupOfferControllers.Count; ++i) {
                if (popupOfferControllers[i].IsCanGenerate(context.game)) {
                    selectedController = popupOfferControllers[i];
                    break;
                }
            }

            if (selectedController == null) {
                return;
            }

            SkySpecialOfferSet addedOffer =  selectedController.Generate(context.game);
            // The generating controller's offer id is added to popupOffersGenerated before the
            // model receives the new popup.
            context.game.generalStoreManager.popupOffersGenerated.Add(selectedController.GetOfferId());
            context.game.UpdatePopupOffer(addedOffer);

            // permanent also need to update
            ForceUpdate_Permanent(context, subController);
        }

        /// <summary>
        /// Rebuilds permanent offers from permanent controllers by descending priority, gives sets
        /// still in state NONE a NEW or VIEWED state, and moves sold-out sets to the end as
        /// UpdateFourFPS_Daily does.
        /// </summary>
        private static void ForceUpdate_Permanent(GameLogicContext context, SpecialOffersAISubController subController) {
            if (!ConfigUtil.IsGenerateOffers()) {
                return;
            }

            // Cleared only after the config check, so a disabled config leaves the list marked
            // dirty.
            isPermanentDirty = false;

            CoreGameSettings settings = CoreGameSettings.GetSettings();
            List<SkyOfferController> fixedOfferControllers = SkyOfferController.GetControllersByType(typeof(SkyOfferPermanentController));
            fixedOfferControllers.Sort((SkyOfferController c1, SkyOfferController c2) => {
                return c2.GetPriority(context.game) - c1.GetPriority(context.game);
            });

            List<SkySpecialOfferSet> fixedOffers = new List<SkySpecialOfferSet>();
            for (int i = 0; i < fixedOfferControllers.Count; ++i) {
                if (fixedOfferControllers[i].IsCanGenerate(context.game)) {
                    SkySpecialOfferSet offer = fixedOfferControllers[i].Generate(context.game);

                    // A set whose state is already other than NONE keeps it; a NONE set becomes
                    // NEW when its id is in neither seen list, otherwise VIEWED.
                    if (offer.isNewState == SkySpecialOfferNewState.NONE) {
                        if (IsOfferUnseen(context.game, offer.id)) {
                            offer.isNewState = SkySpecialOfferNewState.NEW;
                        } else {
                            offer.isNewState = SkySpecialOfferNewState.VIEWED;
                        }
                    }

                    fixedOffers.Add(offer);
                }
            }

            List<SkySpecialOfferSet> soldOut = new List<SkySpecialOfferSet>();
            // Same stable partition as in UpdateFourFPS_Daily, judged by the first offer of the
            // first row.
            for (int i = 0; i < fixedOffers.Count;) {
                SkySpecialOffer offer = fixedOffers[i].offerRows[0].offers[0];
                if (offer.boughtCount >= offer.maxPurchaseCount) {
                    soldOut.Add(fixedOffers[i]);
                    fixedOffers.RemoveAt(i);
                } else {
                    i++;
                }
            }
            fixedOffers.AddRange(soldOut);

            context.game.UpdatePermanentOffers(fixedOffers);
        }

        /// <summary>
        /// Turns confirmed store product ids into granted loot. Every controller's generated set
        /// supplies the three cost props of each offer as keys, and the first offer and controller
        /// seen for a key win. Matched ids are removed after granting, unmatched ids stay in
        /// confirmedProductIds for a later call, and when anything was granted the popup and
        /// seasonal lists are regenerated and announced.
        /// </summary>
        public static List<Chest> GeneralStorePurchaseComplete(SpecialOffersAISubController subController, GameLogicContext context, bool isRestoring) {
            Dictionary<string, SkySpecialOffer> productIdMap = new Dictionary<string, SkySpecialOffer>();
            Dictionary<string, SkyOfferController> productIdToControllerMap = new Dictionary<string, SkyOfferController>();
            foreach (SkyOfferController controller in SkyOfferController.GetAllControllers()) {
                if (controller is SkyOfferEventPopupController) {
                    // Event popup controllers count only when the running live event has their
                    // supported type; a missing event definition also skips them.
                    LiveEventDefData liveEventDef = LiveEventDefData.GetById(context.game.liveEventManager.liveEventId);
                    if (liveEventDef == null || liveEventDef.eventType != (controller as SkyOfferEventPopupController).GetSupportedEventType()) {
                        continue;
                    }
                }

                SkySpecialOfferSet offer = controller.Generate(context.game);
                foreach (SkySpecialOfferRow row in offer.offerRows) {
                    foreach (SkySpecialOffer add in row.offers) {
                        // Keys are cost.prop1, prop2 and prop3, the same fields Purchase picks per
                        // platform, so a product id from any platform resolves to its offer.
                        if (!productIdMap.ContainsKey(add.cost.prop1)) {
                            productIdMap.Add(add.cost.prop1, add);
                        }
                        if (!productIdMap.ContainsKey(add.cost.prop2)) {
                            productIdMap.Add(add.cost.prop2, add);
                        }
                        if (!productIdMap.ContainsKey(add.cost.prop3)) {
                            productIdMap.Add(add.cost.prop3, add);
                        }
                        if (!productIdToControllerMap.ContainsKey(add.cost.prop1)) {
                            productIdToControllerMap.Add(add.cost.prop1, controller);
                        }
                        if (!productIdToControllerMap.ContainsKey(add.cost.prop2)) {
                            productIdToControllerMap.Add(add.cost.prop2, controller);
                        }
                        if (!productIdToControllerMap.ContainsKey(add.cost.prop3)) {
                            productIdToControllerMap.Add(add.cost.prop3, controller);
                        }
                    }
                }
            }

            GeneralStoreManager manager = context.game.generalStoreManager;
            List<Chest> grantedLoot = new List<Chest>();
            // i advances only past unmatched ids, because RemoveAt shifts the next id into slot i.
            for (int i = 0; i < manager.confirmedProductIds.Count;) {
                string productId = manager.confirmedProductIds[i];
                if (productIdMap.ContainsKey(productId)) {
                    SkySpecialOffer offer = productIdMap[productId];
                    SkyOfferController controller = productIdToControllerMap[productId];
                    foreach (Chest loot in offer.buy) {
                        // When restoring, the grant is made without a fromContext.
                        context.game.GrantLoot(loot, null, null, isCustomLootGainView: true, fromContext: isRestoring ? null : "SpecialOffer");
                        grantedLoot.Add(loot);
                    }
                    // OnOfferPurchased runs once per matched product id, after its loot has been
                    // granted.
                    controller.OnOfferPurchased(context.game);
                    manager.confirmedProductIds.RemoveAt(i);
                } else {
                    i++;
                }
            }

            if (grantedLoot.Count > 0) {
                // The popup goes through the normal regeneration check, while the seasonal list is
                // forced to rebuild even if unexpired so its sold-out sets move to the end.
                UpdateFourFPS_PopUp(context, subController);
                context.game.ModelEventPopupOfferUpdated?.Invoke(EventDataPool.instance.GetModelEventPopupOfferUpdatedData(null, context.game.generalStoreManager.popupOffer));

                UpdateFourFPS_Daily(context, subController, isForce: true);
                context.game.ModelEventSeasonalOffersUpdated?.Invoke(EventDataPool.instance.GetModelEventSeasonalOffersUpdatedData(null, context.game.generalStoreManager.seasonalOffers));
            }

            return grantedLoot;
        }

        /// <summary>
        /// Starts a store purchase for an offer id, searched first in the popup and then in the
        /// permanent sets in order. It throws when the id is found nowhere or the offer was already
        /// bought within PURCHASE_COUNT_PERIOD_SECS, so such an offer sells at most once per
        /// period.
        /// </summary>
        public static void Purchase(SpecialOffersAISubController subController, GameLogicContext context, string offerId) {
            List<SkySpecialOfferSet> fixedOffers = context.game.generalStoreManager.permanentOffers;
            SkySpecialOffer offer = context.game.generalStoreManager.popupOffer?.FindOfferById(offerId);
            if (offer == null) {
                foreach (SkySpecialOfferSet set in fixedOffers) {
                    offer = set.FindOfferById(offerId);
                    if (offer != null) {
                        break;
                    }
                }
            }

            if (offer == null) {
                throw new UnityException($"[SpecialOffersAISubControllerExtension].Purchase failed to find offerId: {offerId}");
            }

            int boughtCount = context.game.generalStoreManager.GetPurchaseCount(offer.id, PURCHASE_COUNT_PERIOD_SECS);
            if (boughtCount > 0) {
                throw new UnityException($"[SpecialOffersAISubControllerExtension].Purchase failed {offerId} boughtCount: {boughtCount}");
            }

            Chest cost = offer.cost;
            string productId = null;
            // Android uses prop2, China builds on other platforms prop3, all others prop1;
            // GeneralStorePurchaseComplete indexes all three.
            if (Application.platform == RuntimePlatform.Android) {
                productId = cost.prop2;
            }
            else if (BundleVersionSubManager.IsChinaBuild()) {
                productId = cost.prop3;
            }
            else {
                productId = cost.prop1;
            }

            // Server resource and store state are copied into the game only when error is empty,
            // but OnServerPurchaseComplete and the purchase-done event run in either case, with
            // the rewards stored on the result.
            MetaManager.instance.GetSubManager<SkyStoreSubManager>()
            .Purchase(productId, (GeneralStorePurchaseResult generalStorePurchaseResult) => {
                if (string.IsNullOrEmpty(generalStorePurchaseResult.error)) {
                    context.game.CopyFromResourceManager(generalStorePurchaseResult.postResourceManager, "IAP_PURCHASE");
                    context.game.CopyFromGeneralStoreManager(generalStorePurchaseResult.postGeneralStoreManager);
                }

                generalStorePurchaseResult.rewards = context.ai.OnServerPurchaseComplete(false).ToArray();

                context.game.ModelEventGeneralStorePurchaseDone?.Invoke(EventDataPool.instance.GetModelEventGeneralStorePurchaseDoneData(context.game.battlePassManager.battlePassId, generalStorePurchaseResult));
            });
        }

        /// <summary>
        /// Each unlock handler only marks permanent offers dirty; OnUpdate performs the rebuild.
        /// </summary>
        public static void OnModelEventRoomUnlocked(GameLogicContext context, SpecialOffersAISubController subController, ModelEventRoomUnlockedData eventData) {
            isPermanentDirty = true;
        }
        
        public static void OnModelEventDecorUnlocked(GameLogicContext context, SpecialOffersAISubController subController, ModelEventDecorUnlockedData eventData) {
            isPermanentDirty = true;
        }
        
        public static void OnModelEventStaffUnlocked(GameLogicContext context, SpecialOffersAISubController subController, ModelEventStaffUnlockedData eventData) {
            isPermanentDirty = true;
        }
        
        public static void OnModelEventSkinUnlocked(GameLogicContext context, SpecialOffersAISubController subController, ModelEventSkinUnlockedData eventData) {
            isPermanentDirty = true;
        }
        
        public static void OnModelEventPetUnlocked(GameLogicContext context, SpecialOffersAISubController subController, ModelEventPetUnlockedData eventData) {
            isPermanentDirty = true;
        }
        //```PROTECTED REGION END```
    }
}
