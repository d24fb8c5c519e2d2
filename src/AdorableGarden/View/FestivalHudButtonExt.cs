/*
 * Drives the festival HUD button: it attaches the festival's icon, shows the time left until the
 * festival ends, and toggles a "new" badge and an alert badge. Initialize runs once and ends with
 * a first timer update. After that, OnUpdateFourFPS repeats the timer update and the alert
 * evaluation four times per second, so the button hides itself as soon as the end time passes. The
 * alert depends on the store's daily festival offers, the time since the event overlay was last
 * opened and, in a garden game, purchasable festival house decor.
 */
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.Util.Config;
using TimeUtil = global::TimeUtil;
using System;

namespace Miraren.AdorableGarden.View
{
    public static class FestivalHudButtonExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton, string festivalId)
        {
            // The festival is looked up from the game's current event id, not from the festivalId
            // argument. An inactive festival leaves the icon and timer untouched.
            FestivalDef festivalDef = FestivalDef.GetById(game.festivalManager.eventId);
            if (!festivalDef.IsActive()) return;

            FestivalController festivalController = FestivalController.GetFestivalController(festivalDef.eventType);
            if (festivalController == null) return;

            SkyAssetPrefab iconPrefab = festivalController.GetHudIconPrefab();
            
            // A controller without an HUD icon prefab still gets its timer.
            if (iconPrefab != null)
            {
                hudButton.anchorIcon.SetPrefab(iconPrefab);
                hudButton.anchorIcon.AddChild();
            }

            UpdateTimer(game, gameView, hudButton);
        }

        private static void UpdateTimer(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton)
        {
            // Reads the festival through the button's own FestivalId, so that id must already
            // identify a festival when Initialize makes its first call here.
            FestivalDef festivalDef = FestivalDef.GetById(hudButton.FestivalId);
            // endAt is in Unix seconds. For example, an endAt 1,000 seconds after the current
            // server time gives a remaining span of 16 minutes 40 seconds.
            TimeSpan remainingTime = DateTimeOffset.FromUnixTimeSeconds(festivalDef.endAt) - ServerTimeSubManager.serverTimeUtc;

            // Zero or negative remaining time hides the whole button rather than showing an empty
            // timer.
            if (remainingTime <= TimeSpan.Zero)
            {
                hudButton.gameObject.SetActive(false);
                return;
            }

            hudButton.gameObject.SetActive(true);
            hudButton.timerText.SetText(TimeUtil.GetTimeSpanString(remainingTime, TimeUtil.TimeSpanFormat.THREE_UNIT));
        }
        
        public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton, ModelEventResourceUpdatedData eventData)
        {
        }
        
        public static void OnModelEventFestivalChanged(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton, ModelEventFestivalChangedData eventData)
        {
        }

        public static void OnModelEventSkyStorePurchased(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton, ModelEventSkyStorePurchasedData eventData)
        {
        }
        
        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton)
        {
            UpdateTimer(game, gameView, hudButton);
            UpdateAlerts(game, gameView, hudButton);
        }

        public static void OnModelEventSkyStoreUpdated(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton, ModelEventSkyStoreUpdatedData eventData)
        {

        }
        
        public static void UpdateAlerts(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton)
        {
            // With the config switch on, the "new" badge shows while the event has not been
            // opened. During that time the alert badge is removed and its animation stopped, so
            // with the switch on the two badges are not shown at the same time.
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                bool isLiveOpsNotOpen = !game.festivalManager.wasEventOpened;
                hudButton.anchorNew?.AddOrRemoveChild(isLiveOpsNotOpen);
                if (isLiveOpsNotOpen)
                {
                    if (hudButton.anchorAlert.IsHaveChild)
                    {
                        hudButton.anchorAlert.AddOrRemoveChild(false);
                        hudButton.alertAnim.SetTrigger("Stop");
                    }

                    return;
                }
            }

            bool isAlertActive = false;

            FestivalController festivalController = FestivalController.GetCurFestivalController(game);
            // Without a current festival controller the alert is removed directly, with no
            // animation trigger.
            if (festivalController == null)
            {
                hudButton.anchorAlert.RemoveChild();
                return;
            }

            SkySpecialOfferSetBase[] festDailySets= game.storeManager.skyStoreData?.festDailySets;
            bool haveEnoughForBuy = false;

            //Daily enough
            if (festDailySets != null)
            {
                // Stops scanning further sets once one qualifying offer has been found.
                foreach (SkySpecialOfferSetBase festDailySet in festDailySets)
                {
                    if (haveEnoughForBuy || isAlertActive)
                    {
                        break;
                    }

                    foreach (SkySpecialOffer offer in festDailySet.offers)
                    {
                        // A maxPurchaseCount of zero or less counts as unlimited. Otherwise the
                        // offer qualifies only while boughtCount is below it: 2 of 3 bought
                        // qualifies, 3 of 3 does not.
                        if (offer.maxPurchaseCount <= 0 || offer.boughtCount < offer.maxPurchaseCount)
                        {
                            // Diamond-priced offers, by main or alternative cost, qualify without
                            // checking the balance. Request-ticket offers qualify only when the
                            // player holds enough.
                            if (offer.cost.specType == SpecType.Diamond ||
                                offer.altCost != null && offer.altCost.specType == SpecType.Diamond)
                            {
                                haveEnoughForBuy = true;
                                break;
                            }

                            if (offer.cost.specType == SpecType.RequestTicket && game.IsHaveEnough(offer.cost))
                            {
                                haveEnoughForBuy = true;
                                break;
                            }
                        }
                    }
                }

                //일정 시간 지남 (12h)
                if (haveEnoughForBuy)
                {
                    long lastOpenAt = festivalController.GetLastEventOverlayOpenAt(game);
                    long curUtcAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                    // Both values are Unix seconds. For example, lastOpenAt 1,000 and now 44,200
                    // differ by 43,200, exactly 12 hours, so the alert turns on. Purchasable
                    // offers alone do not raise the alert until that much time has passed since
                    // the overlay was last opened.
                    if (curUtcAt - lastOpenAt >= RemainingTime12h)
                    {
                        isAlertActive = true;
                    }
                }
            }
            
            //하우스 오버레이가 구매 가능한 타입인 경우
            if (!isAlertActive)
            {
                // Checked only when the daily offers did not raise the alert; games that are not
                // GardenGame skip this check.
                GardenGame gardenGame = game as GardenGame;
                if (gardenGame != null)
                {
                    isAlertActive = gardenGame.IsHaveFestivalHouseDecorPurchasable();
                }
            }

            // Only a change of state touches the badge, so the "Reset" or "Stop" trigger fires
            // once per transition instead of on every four-per-second update.
            if (hudButton.anchorAlert.IsHaveChild != isAlertActive)
            {
                hudButton.anchorAlert.AddOrRemoveChild(isAlertActive);
                hudButton.alertAnim.SetTrigger(isAlertActive ? "Reset" : "Stop");
            }
        }

        /// <summary>
        /// 12 × 60 × 60 = 43,200 seconds, compared against a difference of Unix seconds.
        /// </summary>
        const long RemainingTime12h = 12* 60 * 60;
        
        public static void OnButtonClick(BaseGame game, BaseGameView gameView, FestivalHudButton hudButton)
        {
            // The open request goes out as a view event instead of opening the overlay here; with
            // no subscriber nothing happens.
            gameView.ViewEventFestivalEventViewOpen?.Invoke(EventDataPool.instance.GetViewEventFestivalEventViewOpenData(false));            
        }
    }
}
