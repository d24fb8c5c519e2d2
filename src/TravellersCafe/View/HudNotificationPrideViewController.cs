/*
 * Decides whether the HUD's live-event notification shows an alert badge, recomputing it on
 * initialize, on purchase and token events, and on the four-per-second update. UpdateAlert first
 * scans the season's store for an item that is affordable and not sold out. It then scans the
 * event offers for one that is paid by ad or affordable; such an offer only counts once the pride
 * overlay has gone unseen for at least 12 hours. The result adds or removes the child under
 * anchorAlert.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Miraren;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;


namespace Miraren.TravellersCafe.View
{
    public static class HudNotificationPrideViewController
    {
        // ---------------------------------------------------
        //   Section: View Events
        // ---------------------------------------------------
        public static void OnInitialize(CoreGame game, CoreGameView gameView, HudNotificationPrideView notifyView)
        {
            UpdateAlert(game, gameView, notifyView, game.liveEventManager.liveEventSeasonData);
        }

        // ---------------------------------------------------
        //   Section: Model Events
        // ---------------------------------------------------
        public static void OnModelEventLiveEventUpdated(CoreGame game, CoreGameView gameView, HudNotificationPrideView notifyView, ModelEventLiveEventUpdatedData eventData)
        {
        }

        public static void OnModelEventLiveEventPurchased(CoreGame game, CoreGameView gameView, HudNotificationPrideView notifyView, ModelEventLiveEventPurchasedData eventData)
        {
            // Uses the season data carried by the purchase event instead of the manager's copy.
            UpdateAlert(game, gameView, notifyView, eventData.seasonData);
        }

        public static void OnModelEventLiveEventTokenUpdated(CoreGame game, CoreGameView gameView, HudNotificationPrideView notifyView, ModelEventLiveEventTokenUpdatedData eventData)
        {
            UpdateAlert(game, gameView, notifyView, game.liveEventManager.liveEventSeasonData);
        }

        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, HudNotificationPrideView notifyView)
        {
            UpdateAlert(game, gameView, notifyView, game.liveEventManager.liveEventSeasonData);
        }

        // ---------------------------------------------------
        //   Utility
        // ---------------------------------------------------
        private static void UpdateAlert(CoreGame game, CoreGameView gameView, HudNotificationPrideView notifyView, LiveEventSeasonData seasonData)
        {
            bool isHaveAffordOption = false;
            // store
            {
                // A null seasonData leaves both offer sets null, so the badge is removed.
                SkySpecialOfferSet eventStore = seasonData?.eventStore;
                if (eventStore != null)
                {
                    foreach (SkySpecialOfferRow offerRow in eventStore.offerRows)
                    {
                        // The inner break only leaves the offer loop, so the row loop stops here
                        // once something was found.
                        if (isHaveAffordOption)
                            break;

                        foreach (SkySpecialOffer offer in offerRow.offers)
                        {
                            // A maxPurchaseCount of zero or less means there is no purchase limit;
                            // otherwise the offer must have purchases left.
                            if (offer.maxPurchaseCount <= 0 || offer.boughtCount < offer.maxPurchaseCount)
                            {
                                // An offer counts if the player can pay either its main cost or
                                // its alternative cost.
                                if (game.IsHaveEnough(offer.cost) || (offer.altCost != null && game.IsHaveEnough(offer.altCost)))
                                {
                                    isHaveAffordOption = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // offer
            {
                SkySpecialOfferSet eventOfferSet = seasonData?.eventOfferSet;
                // This is tracked apart from isHaveAffordOption, because an offer only raises the
                // alert after the 12-hour check below.
                bool isPrideOverlayAvailable = false;
                if (eventOfferSet != null)
                {
                    foreach (SkySpecialOfferRow offerRow in eventOfferSet.offerRows)
                    {
                        if (isPrideOverlayAvailable)
                            break;

                        foreach (SkySpecialOffer offer in offerRow.offers)
                        {
                            if (offer.maxPurchaseCount <= 0 || offer.boughtCount < offer.maxPurchaseCount)
                            {
                                // An ad-based offer counts on either cost with no affordability
                                // check. For COMMON costs, only the main cost is checked against
                                // the player's resources.
                                if (offer.cost.specType == SpecType.WATCH_AD || (offer.altCost != null && offer.altCost.specType == SpecType.WATCH_AD))
                                {
                                    isPrideOverlayAvailable = true;
                                    break;
                                }
                                else if (offer.cost.specType == SpecType.COMMON && game.IsHaveEnough(offer.cost))
                                {
                                    isPrideOverlayAvailable = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (isPrideOverlayAvailable)
                {
                    // Check if user did not see the pride in this 12 hours
                    long secondsSinceLastChance = SkyLiveEventPrideController.GetPrideOverlayLastSeenAt(game);
                    if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - secondsSinceLastChance >= 43200)
                    {
                        isHaveAffordOption = true;
                    }
                }
            }

            // The offer scan can only add the badge; it never clears one that the store scan
            // found.
            if (isHaveAffordOption)
            {
                notifyView.anchorAlert.AddChild();
            }
            else
            {
                notifyView.anchorAlert.RemoveChild();
            }
        }
    }
}
