/*
 * Base class for the seasonal live events, plus a static registry of one instance per concrete
 * event that is looked up by event type. Subclasses supply event-specific data such as the token
 * type, the unlock threshold and the generated season; the shared code here handles event-store
 * purchases and the HUD notification. A purchase runs IsCanPurchase, which refreshes each offer's
 * bought count from the live-event manager or from owned decor and skins, then consumes the cost,
 * grants loot and records the purchase. Season start and end pair up, adding and then removing the
 * HUD notification and the hidden token receiver. The notification alert compares the stored
 * overlay-seen time against server time.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Instances carry no per-season fields of their own; season state arrives through the
    /// CoreGame, view and LiveEventSeasonData arguments, so one shared instance per subclass serves
    /// every call.
    /// </summary>
    public abstract class SkyLiveEventController
    {
        protected const long STORE_ADS_STARS_THRESHOLD=2500;
        
		/// <summary>
		/// Registry of every known event controller, one instance each, built once when the class
		/// is first used and shared by all callers.
		/// </summary>
		private static List<SkyLiveEventController> controllers = new List<SkyLiveEventController>()
		{
            new SkyLiveEventPrideController(),
            new SkyLiveEventPlanesGachaController(),
            new SkyLiveEventLanternGachaController(),
            new SkyLiveEventHarvestController(),
			new SkyLiveEventSpookyController(),
			new SkyLiveEventWinterController(),
			new SkyLiveEventValentineController(),
			new SkyLiveEventEasterController(),
            new SkyLiveEventEarthController(),
			new SkyLiveEventSummerController(),
		};

        public static IEnumerable<SkyLiveEventController> GetAllControllers()
        {
            // Hands out the shared list itself, so a caller that casts it back to a list could
            // change the registry.
            return controllers;
        }

        /// <summary>
        /// Lazily built index over the controllers list, keyed by each controller's GetEventType
        /// result.
        /// </summary>
        private static Dictionary<LiveEventType, SkyLiveEventController> controllerByType = null;
        public static SkyLiveEventController GetControllerByEventType(LiveEventType eventType)
        {
            // The map is built on the first lookup only, so controllers added to the list
            // afterwards are never indexed.
            if (controllerByType == null)
            {
                controllerByType = new Dictionary<LiveEventType, SkyLiveEventController>();
                foreach (var controller in controllers)
                {
                    // Dictionary.Add throws if two controllers report the same event type, so each
                    // subclass must return a distinct type.
                    controllerByType.Add(controller.GetEventType(), controller);
                }
            }
            // An event type with no registered controller yields null rather than an exception, so
            // callers must check the result.
            if (controllerByType.ContainsKey(eventType))
                return controllerByType[eventType];
            return null;
        }

        public abstract string[] GetEligibileSpecialUnits(CoreGame game);
        public abstract SpecType GetEventTokenType();

        public abstract LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData);

        public abstract LiveEventType GetEventType();
        protected abstract SkyAssetPrefab GetNotificationViewPrefab();
        public abstract void OnNotificationClickedAIHandler(GameLogicContext context ,LiveEventSeasonData seasonData);

        protected string GetEventId(System.DateTimeOffset startAt)
        {
            // The id combines the event type with the start's year, month, Date and hour, so two
            // starts on the same day and in the same hour give the same id.
            return string.Format("{0}_{1}_{2}_{3}_{4}", GetEventType(),startAt.Year,startAt.Month, startAt.Date, startAt.Hour);
        }

        public abstract string GetEventSpecialUnitId();
        public abstract long GetEventSpecialUnitNextShowAt(CoreGame game);

        public virtual int GetEventUnlocksAtStars(CoreGame game)
        {
            // Default unlock threshold of 600 stars, which subclasses may override.
            return 600;
        }
        public virtual bool IsEventUnlocked(CoreGame game)
        {
            SkyNum currentStars = game.CountPerkValue(SpecType.Stars);
            int requiredStars = GetEventUnlocksAtStars(game);
            // Rounds the star count to an integer before comparing, so with the default threshold
            // 600 stars unlocks the event and 599 does not.
            return currentStars.RoundToInt() >= requiredStars;
        }
        public virtual string GetDescription()
        {
            return string.Empty;
        }

        public virtual void ModifyGuestSelectionSetInPlaceNew(CoreGame game, HashSet<int> curGuestSet)
        {
        }
        public virtual void ModifyGuestSelectionSetInPlaceUnlocked(CoreGame game, HashSet<int> curGuestSet)
        {
        }

        public virtual void OnUpdateFourFPS(GameLogicContext context)
        {
        }


        /// <summary>
        /// Refreshes the cached boughtCount on every offer in the current season so limit checks
        /// and alert checks read current numbers; it does nothing when no season is loaded.
        /// </summary>
        public virtual void UpdateStorePurchaseCount(CoreGame game)
        {
            var eventData = game.liveEventManager.liveEventSeasonData;
            if (eventData == null) return;
            if (eventData.eventOfferSet != null)
                foreach (var row in eventData.eventOfferSet.offerRows)
                    foreach (var offer in row.offers)
                    {
                        // Offer-set offers take their count straight from the live-event manager's
                        // record of purchases by offer id.
                        var boughtCount = game.liveEventManager.GetBoughtCount(offer.id);
                        offer.boughtCount = boughtCount;
                    }
            if (eventData.eventStore != null)
                foreach (var row in eventData.eventStore.offerRows)
                    foreach (var offer in row.offers)
                    {
                        // Store offers with a negative maxPurchaseCount are skipped and keep
                        // whatever count they already had.
                        if (offer.maxPurchaseCount >= 0)
                        {
                            // A store offer's count is the number of its reward chests the player
                            // already owns. For example, an offer whose chests are a decor and a
                            // skin, with only the decor unlocked, gets boughtCount 1.
                            var boughtCount = 0;
                            foreach (var chest in offer.buy)
                            {
                                switch (chest.specType)
                                {
                                    case SpecType.DecorId:
                                        boughtCount += game.IsDecorUnlocked(chest.dropType) ? 1 : 0;
                                        break;
                                    case SpecType.SkinId:
                                        boughtCount += game.skinsManager.GetSkin(chest.dropType)==null ? 0 : 1;
                                        break;
                                    default:
                                        // Only decor and skin rewards can be counted by ownership,
                                        // so a store offer with a limit and any other reward type
                                        // makes this refresh throw.
                                        throw new UnityEngine.UnityException(
                                            "[SkyLiveEventController].UpdateStorePurchaseCount Unsupported SpecType: " +
                                            chest.specType);
                                }
                            }

                            offer.boughtCount = boughtCount;
                        }
                    }
        }
        
        /// <summary>
        /// Searches the offer set before the event store and returns the first offer whose id
        /// matches, or null if the season is null or no offer matches.
        /// </summary>
        public static SkySpecialOffer GetSpecialOffer(LiveEventSeasonData liveEventSeasonData,string offerId)
        {
            if (liveEventSeasonData == null)
                return null;
            if (liveEventSeasonData.eventOfferSet != null)
                foreach (var row in liveEventSeasonData.eventOfferSet.offerRows)
                    foreach (var offer in row.offers)
                    {
                        if (offer.id == offerId)
                            return offer;
                    }
            if (liveEventSeasonData.eventStore != null)
                foreach (var row in liveEventSeasonData.eventStore.offerRows)
                    foreach (var offer in row.offers)
                    {
                        if (offer.id == offerId)
                            return offer;
                    }
            return null;
        }
        public bool IsCanPurchase(CoreGame game, string offerId, bool isLastChance)
        {
            if (game.liveEventManager.liveEventSeasonData == null)
                throw new UnityEngine.UnityException("[SkyLiveEventController].IsCanPurchase: No LiveEventData");
            
            // An inactive season may still be bought from only when the call comes from the
            // last-chance flow.
            if (game.liveEventManager.liveEventSeasonData.IsActive() == false&&isLastChance==false)
                throw new UnityEngine.UnityException(
                    "[SkyLiveEventController].IsCanPurchase: LiveEventSeasonData is not active");

            // Counts are refreshed before the limit check so the decision uses current purchase
            // and ownership data.
            UpdateStorePurchaseCount(game);

            var offer = GetSpecialOffer(game.liveEventManager.liveEventSeasonData, offerId);
            if (offer == null)
            {
                throw new UnityEngine.UnityException(
                    "[SkyLiveEventController].IsCanPurchase: LiveEventSeasonData failed to find offer: "+offerId);
            }

            // A maxPurchaseCount of zero or below means no limit here. For example, max 1 with
            // boughtCount 1 refuses the purchase, while max 0 always allows it.
            if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount)
                return false;
            return true;
        }

        /// <summary>
        /// By default the loot is exactly the offer's buy chests with no bonus; subclasses can
        /// override this to add bonus rewards.
        /// </summary>
        protected virtual void OnPurchaseGetLoot(CoreGame game, string offerId,out LootData.Chest[] rewards,out LootData.Chest[] bonusRewards)
        {
            var offer = GetSpecialOffer(game.liveEventManager.liveEventSeasonData, offerId);
            rewards = offer.buy;
            bonusRewards = null;
        }

        public virtual void Purchase(CoreGame game, string offerId,bool isWatchAd ,out LootData.Chest[] rewards,out LootData.Chest[] bonusRewards,bool isLastChance)
        {
            if (!IsCanPurchase(game, offerId,isLastChance))
            {
                throw new UnityEngine.UnityException("[SkyLiveEventController].Purchase: Cannot Purchase: " +
                                                         offerId);
            }

            var offer = GetSpecialOffer(game.liveEventManager.liveEventSeasonData, offerId);
            // Offers costing TVC_PURCHASE cannot be bought through this path and throw after the
            // limit check has passed.
            if (offer.cost.specType == SpecType.TVC_PURCHASE)
                throw new UnityEngine.UnityException("[SkyLiveEventController].Purchase: Unsupported Cost SpecType: "+offer.cost.specType);
            // When the purchase is paid by watching an ad the cost is not consumed, but the loot
            // is still granted and the count still rises.
            if (!isWatchAd)
                game.ConsumeCost(offer.cost);
            OnPurchaseGetLoot(game,offerId,out var e,out var bonus);
            foreach (var reward in e)
            {
                game.GrantLoot(reward);
            }
            if (bonus!=null) {
                // Bonus chests may contain null entries, which are skipped; the main rewards are
                // granted without a null check.
                foreach (var reward in bonus)
                {
                    if (reward!=null)
                    {
                        game.GrantLoot(reward);
                    }
                    
                }
            }

            // The purchase is recorded before the second refresh so offer-set counts seen by the
            // caller already include this purchase.
            game.liveEventManager.IncBoughtCount(offerId);
            UpdateStorePurchaseCount(game);
            rewards = e;
            bonusRewards = bonus;
        }

        public virtual void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            // Season start shows the HUD notification and registers the token receiver;
            // ViewOnSeasonEnd undoes both in the same order.
            CheckAndAddNotificationView(game,gameView, seasonData);
            AddEventTokenReceiver(game,gameView, seasonData);
        }

        public virtual void ViewOnSeasonEnd(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            RemoveNotificationView(game,gameView, seasonData);
            RemoveEventTokenReceiver(game,gameView, seasonData);
        }
        
        public virtual float GetChooseSpecialUnitMultiplier(CoreGame game,string unitId)
        {
            // A neutral weight of 1 leaves special-unit selection unchanged unless a subclass
            // overrides it.
            return 1.0f;
        }

        /// <summary>
        /// 開啟 LiveEvent 的 最後機會
        /// </summary>
        public virtual IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            // By default the last-chance coroutine finishes at once without doing anything.
            yield break;
        }

        public virtual void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId,out long startAt,out long endAt)
        {
            // Both times are -1 unless a subclass supplies a popup offer window.
            startAt = -1;
            endAt = -1;
        }
        
        
        /// <summary>
        /// Returns true when any event-store offer that is not sold out can be paid with the
        /// player's current cost or altCost. Offer-set offers that are BCC_PURCHASE, or that cost
        /// an affordable DROP, only trigger the alert once at least 12 hours have passed since the
        /// event overlay was last seen.
        /// </summary>
        public virtual bool IsShowNotificationAlert(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            var eventStore = seasonData?.eventStore;
            bool freeVC = false;
            if (eventStore != null)
            {
                foreach (var row in eventStore.offerRows)
                {
                    // The inner break exits only the offer loop, so this check stops the row loop
                    // once a match is found.
                    if (freeVC)
                        break;
                    foreach (var o in row.offers)
                    {
                        if (o.maxPurchaseCount <= 0 || o.boughtCount < o.maxPurchaseCount)
                            if (game.IsHaveEnough(o.cost)
                                || (o.altCost != null && game.IsHaveEnough(o.altCost)))
                            {
                                freeVC = true;
                                break;
                            }
                    }
                }
            }
            
            var offerSet = seasonData?.eventOfferSet;
            bool freeGem = false;
            if (offerSet != null)
            {
                foreach (var row in offerSet.offerRows)
                {
                    if (freeGem)
                        break;
                    foreach (var o in row.offers)
                    {
                        // The else-if below belongs to this inner condition, so a sold-out offer
                        // is skipped for both the purchase check and the drop check.
                        if (o.maxPurchaseCount <= 0 || o.boughtCount < o.maxPurchaseCount)
                            if (o.cost.specType==SpecType.BCC_PURCHASE||(o.altCost!=null&&o.altCost.specType==SpecType.BCC_PURCHASE))
                            {
                                freeGem = true;
                                break;
                            }
                            else if (o.cost.specType==SpecType.DROP&&game.IsHaveEnough(o.cost))
                            {
                                freeGem = true;
                                break;
                            }
                    }
                }
                
                if (freeGem)
                {
                    var lastSavedSeenAt = GetEventOverlayLastSeenAt(game);
                    // 12 * 60 * 60 is 43200 seconds. If the overlay was last seen 40000 seconds
                    // ago the result stays unchanged; after 50000 seconds it becomes true. A
                    // never-stored time reads as 0, so the gap is the full Unix time and passes
                    // the check.
                    if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - lastSavedSeenAt >= 12 * 60 * 60)
                        freeVC = true;
                }
            }

            return freeVC;
        }

        private void OnNotificationClicked(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            // A locked event shows a floating "unlocks at" message with the star icon and the
            // threshold instead of opening the event view.
            if(IsEventUnlocked(game))
                gameView.ViewEventLiveEventNotificaitonClicked?.Invoke(EventDataPool.instance.GetViewEventLiveEventNotificationClickedData(seasonData?.id));
            else
                UIUtil.AddFloatingText(new StringParamLoc(ScriptLocalization.Common.UnlocksAt,
                    new StringParamLoc("{0}{1}", SpecType.Stars.ToIconString(), GetEventUnlocksAtStars(game))), 1.5f,
                    1.0f);
        }

        private void CheckAndAddNotificationView(CoreGame game,CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            var hud = gameView.GetSubView<HeadsUpDisplaySubView>();
            // The anchor is activated and given this event's prefab before the child view is added
            // or fetched, so each event shows its own notification look.
            hud.anchorLiveEventNotify.gameObject.SetActive(true);
            hud.anchorLiveEventNotify.SetPrefab(GetNotificationViewPrefab());
            // The view is set up as locked when the star threshold is not yet met; clicks on it
            // then show the unlock message.
            var lockedView = !IsEventUnlocked(game);
            var hudNotificationView = hud.anchorLiveEventNotify.AddOrGetChild<HudNotificationView>();
            hudNotificationView.Initialize(game,gameView,seasonData.id, seasonData.endAt, lockedView);
            hudNotificationView.onButtonClick -= () =>
                OnNotificationClicked(game,gameView, seasonData);
            hudNotificationView.onButtonClick += () =>
                OnNotificationClicked(game,gameView, seasonData);
        }
        private void RemoveNotificationView(CoreGame game,CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            var hud = gameView.GetSubView<HeadsUpDisplaySubView>();
            // Nothing is changed when no notification child exists, so ending a season without a
            // visible notification leaves the anchor untouched.
            if (hud.anchorLiveEventNotify.hasChild)
            {
                hud.anchorLiveEventNotify.gameObject.SetActive(false);
                hud.anchorLiveEventNotify.RemoveChild();
            }
        }

        protected void OnEventOverlayOpen(CoreGame game)
        {
            // Opening and closing the overlay both store the current server time under the same
            // key that GetEventOverlayLastSeenAt reads.
            game.liveEventManager.SetDataStoreValue("EventOverlayLastSeenAt",ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }
        protected void OnEventOverlayClose(CoreGame game)
        {
            game.liveEventManager.SetDataStoreValue("EventOverlayLastSeenAt",ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }
        
        public long GetEventOverlayLastSeenAt(CoreGame game)
        {
            // Returns 0 when no time has been stored yet.
            return game.liveEventManager.GetDataStoreValue("EventOverlayLastSeenAt",(long)0);
        }

        private void AddEventTokenReceiver(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            // Registers a hidden HUD resource view for the season's token type;
            // RemoveEventTokenReceiver removes the view for that same type.
            HeadsUpDisplayViewController.AddHiddenResourceView(game, gameView, seasonData.eventTokenType, null);
        }

        private void RemoveEventTokenReceiver(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            HeadsUpDisplayViewController.RemoveHiddenResourceView(game, gameView, seasonData.eventTokenType);
        }

        public virtual SkyAssetPrefab GetRoomAlertPrefab(CoreGame game,CoreGameView gameView,string toRoomId)
        {
            // No room alert by default; subclasses return a prefab to show one.
            return null;
        }

        /// <summary>
        /// Default does nothing when a live-event item is picked up.
        /// </summary>
        public virtual void OnLiveEventItemPickedUp(GameLogicContext context, Item item)
        {
            
        }
    }
}
