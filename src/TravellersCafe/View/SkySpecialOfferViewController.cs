/*
 * Fills a special offer card and keeps it current. InitializeHandler writes the name, description,
 * colors, icon and bought items, then the discount badge, the purchased or available state, the
 * normal or alternative cost, the alert and the timer. Refresh reruns it with the view's stored
 * last-chance flag. UpdateTimer also runs from OnUpdateFourFPS, and UpdateAlert from the
 * offer-seen event. Most optional view parts are null-checked, so a card layout can leave them
 * out.
 */
using Miraren.Numeric;
using Miraren.Loot;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public static class SkySpecialOfferViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SkySpecialOfferView offerView, SkySpecialOffer offer, bool isLastChance)
        {
            InitializeHandler(game, gameView, offerView, offer, isLastChance);
        }

        public static void OnRefresh(CoreGame game, CoreGameView gameView, SkySpecialOfferView offerView, SkySpecialOffer offer)
        {
            // Refresh reuses the flag already stored on the view, so a last-chance card stays one
            // when its offer data is refreshed.
            var isLastChance = offerView.IsLastChance;
            InitializeHandler(game, gameView, offerView, offer, isLastChance);
        }

        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, SkySpecialOfferView offerView, float deltaTime)
        {
            UpdateTimer(game, gameView, offerView);
        }

        public static void OnViewEventSpecialOfferSeen(CoreGame game, CoreGameView gameView, SkySpecialOfferView offerView, ViewEventSpecialOfferSeenData eventData)
        {
            UpdateAlert(game, gameView, offerView);
        }

        private static void InitializeHandler(CoreGame game, CoreGameView gameView, SkySpecialOfferView offerView, SkySpecialOffer offer, bool isLastChance)
        {
            offerView.offerInfo?.Initialize(game, gameView, offer);
            offerView.nameText?.SetText(offer.name);
            offerView.descText?.SetText(offer.desc);
            
            if (offerView.bgImage != null)
            {
                offerView.bgImage.color = offer.bgColor;
            }

            if (offerView.textsToChangeColor != null)
            {
                foreach (var text in offerView.textsToChangeColor)
                {
                    text.SetColor(offer.textColor);
                }
            }
            
            // The icon is replaced only when the offer has one; otherwise the renderer keeps
            // whatever sprite it already shows.
            if (offer.offerIconSprite != null)
            {
                offerView.itemIconRndr?.SetAndUpdateSprite(offer.offerIconSprite);
            }
            
            // The view has a fixed number of slots: the first offer.buy.Length slots each show one
            // chest, and the rest are hidden and unloaded. For example, 4 slots and 2 chests show
            // slots 0 and 1 and hide 2 and 3. Chests beyond the slot count are not shown.
            for (int i = 0; i < offerView.uiBuyItems.Length; i++)
            {
                if (i < offer.buy.Length)
                {
                    var chest = offer.buy[i];
                    offerView.uiBuyItems[i].gameObject.SetActive(true);
                    offerView.uiBuyItems[i].Initialize(game, gameView, chest);
                }
                else
                {
                    offerView.uiBuyItems[i].gameObject.SetActive(false);
                    offerView.uiBuyItems[i].Unload();
                }
            }

            UpdateAlert(game, gameView, offerView);
            
            if (offerView.discountPanel != null)
            {
                var discount = offer.GetDiscountValue();
                // A discount of zero or below hides the badge, and a positive value is put into
                // the localized multiplier string.
                if (discount <= 0)
                {
                    offerView.discountPanel.SetActive(false);
                }
                else
                {
                    offerView.discountPanel.SetActive(true);
                    offerView.discountText.SetText(new Miraren.BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.Store.DiscountInMultiplier, discount));
                }
            }
            
            // A maxPurchaseCount of zero or less sets no limit, so such an offer never counts as
            // purchased; max 1 with 1 bought counts as purchased, while max 0 with 5 bought does
            // not.
            var isPurchased = offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount;
            
            foreach (var notPurchasedPanel in offerView.notPurchasedPanels)
            {
                if (notPurchasedPanel != null)
                    notPurchasedPanel.SetActive(!isPurchased);
            }
            
            foreach (var purchasedPanel in offerView.purchasedPanels)
            {
                if (purchasedPanel != null)
                    purchasedPanel.SetActive(isPurchased);
            }
            
            // A purchased offer gets a disabled button and half opacity, applied to
            // purchaseCanvasGroup if the view has one and otherwise to the button's own canvas
            // group.
            offerView.button.buttonState = isPurchased ? ButtonState.disabled : ButtonState.normal;
            if (offerView.purchaseCanvasGroup != null)
            {
                offerView.purchaseCanvasGroup.alpha = isPurchased ? 0.5f : 1;
            }
            else
            {
                offerView.button.GetCanvasGroup().alpha = isPurchased ? 0.5f : 1;
            }
            
            if (isPurchased)
            {
                // The cost widgets are hidden only when a purchasedText exists to take their
                // place.
                if (offerView.purchasedText != null)
                {
                    offerView.purchasedText.gameObject.SetActive(true);
                    offerView.uiCost.gameObject.SetActive(false);
                    offerView.uiAltCost?.gameObject.SetActive(false);
                    offerView.useAltCostText?.gameObject.SetActive(false);
                }
            }
            else
            {
                offerView.uiCost?.Initialize(game, gameView, offer.cost);
                
                if (offer.altCost != null)
                {
                    // If the player owns any of the alternative cost item, the normal cost is
                    // hidden and the alternative cost is shown with dropCount set to the owned
                    // amount, so owning 3 shows 3; owning none falls back to the normal cost.
                    var altCost = offer.altCost.GetPlayerOwnCount(game);
                    if (altCost > 0)
                    {
                        offerView.uiCost.gameObject.SetActive(false);
                        var adjustedAltCost = new LootData.Chest(offer.altCost);
                        adjustedAltCost.dropCount = (SkyNum)altCost;
                        offerView.uiAltCost?.gameObject.SetActive(true);
                        offerView.uiAltCost?.Initialize(game, gameView, adjustedAltCost);
                        offerView.useAltCostText?.gameObject.SetActive(true);
                    }
                    else
                    {
                        offerView.uiCost.gameObject.SetActive(true);
                        offerView.uiAltCost?.gameObject.SetActive(false);
                        offerView.useAltCostText?.gameObject.SetActive(false);
                    }
                }
                else
                {
                    offerView.uiCost?.gameObject.SetActive(true);
                    offerView.uiAltCost?.gameObject.SetActive(false);
                    offerView.useAltCostText?.gameObject.SetActive(false);
                }
            }
            
            // The timer runs last because it sets purchasedText: it fills in the text for
            // purchased offers and hides it for the rest.
            UpdateTimer(game, gameView, offerView);
        }

        private static void UpdateTimer(CoreGame game, CoreGameView gameView, SkySpecialOfferView offerView)
        {
            // Always show last chance timer for last chance offer
            if (offerView.IsLastChance)
            {
                // For last-chance offers the panel shows the last-chance text instead of the
                // countdown, and none of the checks below run.
                if (offerView.timerPanel != null)
                    offerView.timerPanel.SetActive(true);
                if (offerView.uiTimer != null)
                    offerView.uiTimer.gameObject.SetActive(false);
                if (offerView.lastChanceText != null)
                    offerView.lastChanceText.SetActive(true);

                return;
            }
            else
            {
                if (offerView.lastChanceText != null)
                    offerView.lastChanceText.SetActive(false);
            }
            
            // An offer whose set is not a SkySpecialOfferSet, a null set included, shows no timer.
            if (offerView.OfferSet is not SkySpecialOfferSet)
            {
                if (offerView.timerPanel != null)
                    offerView.timerPanel.SetActive(false);
            }
            else if (offerView.Offer.maxPurchaseCount > 0 && offerView.Offer.boughtCount >= offerView.Offer.maxPurchaseCount)
            {
                if (offerView.timerPanel != null)
                    offerView.timerPanel.SetActive(false);
                if (offerView.purchasedText != null)
                {
                    // A purchased offer with a cooldown shows the time left until cdUntil, read as
                    // unix seconds, in purchasedText; without a cooldown it reads sold out.
                    if (offerView.Offer.cdSec > 0)
                    {
                        var remainTimeSpan = System.DateTimeOffset.FromUnixTimeSeconds(offerView.Offer.cdUntil) - ServerTimeSubManager.serverTimeUtc;
                        offerView.purchasedText.SetText(new Miraren.BattlePop.Localize.StringParamLoc(I2.Loc.ScriptLocalization.Common.CountDownNextShort, TimeUtil.GetTimeSpanString(remainTimeSpan)));
                    }
                    else
                    {
                        offerView.purchasedText.SetText(I2.Loc.ScriptLocalization.Store.SoldOut);
                    }
                }
            }
            else
            {
                var specialOfferSet = offerView.OfferSet as SkySpecialOfferSet;
                var endTime = specialOfferSet.end;
                // An end time equal to the unix epoch hides the timer panel instead of counting
                // down.
                if (endTime.ToUnixTimeSeconds() == 0)
                {
                    if (offerView.timerPanel != null)
                        offerView.timerPanel.SetActive(false);
                }
                else
                {
                    var remainTimeSpan = endTime - ServerTimeSubManager.serverTimeNow;
                    // After the end time the panel is hidden; before it, the timer shows the
                    // remaining span, e.g. an end 90 seconds past server time shows 90 seconds.
                    if (remainTimeSpan < System.TimeSpan.Zero)
                    {
                        if (offerView.timerPanel != null)
                            offerView.timerPanel.SetActive(false);
                    }
                    else
                    {
                        if (offerView.uiTimer != null)
                        {
                            offerView.uiTimer.gameObject.SetActive(true);
                            offerView.uiTimer.SetTimeSpan(remainTimeSpan);
                        }
                    }
                }
                
                offerView.purchasedText?.gameObject.SetActive(false);
            }
        }
        
        private static void UpdateAlert(CoreGame game, CoreGameView gameView, SkySpecialOfferView offerView)
        {
            if (offerView.OfferSet == null)
                return;

            // A set still marked New always shows the alert; otherwise the alert shows only while
            // game.IsStoreOfferFreeAndCanBePurchased holds for the offer.
            if (offerView.OfferSet.isNewState == SkySpecialOfferNewState.New)
            {
                offerView.anchorAlert?.AddOrRemoveChild(true);
                return;
            }
            
            offerView.anchorAlert?.AddOrRemoveChild(game.IsStoreOfferFreeAndCanBePurchased(offerView.Offer));
        }
    }
}
