/*
 * Keeps the endless offer HUD button's countdown and alert current and opens the endless offer
 * overlay on click. The timer refreshes on the four-per-second tick while the button's object is
 * active. The alert refreshes on init and on each endless offer changed or purchased event. The
 * alert marks a next offer that needs neither an ad nor a positive non-coin cost.
 */
using System;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class EndlessOfferHudButtonExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, EndlessOfferHudButton hudButton)
        {
            UpdateTimer(game, gameView, hudButton);
            UpdateAlert(game, gameView, hudButton);
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, EndlessOfferHudButton hudButton)
        {
            if (hudButton.gameObject.activeSelf)
            {
                UpdateTimer(game, gameView, hudButton);
            }
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, EndlessOfferHudButton hudButton)
        {
            OpenEndlessOfferView(game, gameView);
        }

        public static void OnModelEventEndlessOfferChanged(GardenGame game, GardenGameView gameView, EndlessOfferHudButton hudButton, ModelEventEndlessOfferChangedData eventData)
        {
            UpdateAlert(game, gameView, hudButton);
        }

        public static void OnModelEventEndlessOfferPurchased(GardenGame game, GardenGameView gameView, EndlessOfferHudButton hudButton, ModelEventEndlessOfferPurchasedData eventData)
        {
            UpdateAlert(game, gameView, hudButton);
        }
        public static void OpenEndlessOfferView(GardenGame game, GardenGameView gameView)
        {
            SkyAssetPrefab prefabRef = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, "meta/endlessoffer/prefabs", "EndlessOfferView");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            EndlessOfferView endlessOfferView = overlaySubView.Create<EndlessOfferView>(prefabRef);
            // Initialized before Open so the overlay is filled when it appears.
            endlessOfferView.Initialize(game, gameView);
            overlaySubView.Open(endlessOfferView);
        }

        static void UpdateTimer(GardenGame game, GardenGameView gameView, EndlessOfferHudButton hudButton)
        {
            // The end time comes straight from the controller with no active check; a past end
            // clamps to zero.
            long restTime = EndlessOfferGardenAISubControllerExt.GetEndlessOfferEndAt(game) - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (restTime < 0)
            {
                restTime = 0;
            }
            hudButton.timerText.SetText(TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(restTime), TimeUtil.TimeSpanFormat.SECOND), true);
        }

        static void UpdateAlert(GardenGame game, GardenGameView gameView, EndlessOfferHudButton hudButton)
        {
            if (game == null)
            {
                return;
            }

            // Starts true and is cleared by each blocking case: no next offer, an ad-reward cost,
            // or a positive cost in anything other than coins. A null cost, a coin cost or a zero
            // amount keeps the alert on.
            bool isCanClaim = true;
            int boughtIndex = game.storeManager.endlessOfferData.boughtIndex;
            SkyEndlessOffer endlessOffer = EndlessOfferGardenAISubControllerExt.GetEndlessOffer(game, boughtIndex + 1);
            // if no futher offer, don't show remind.
            if (endlessOffer == null)
            {
                isCanClaim = false;
            }
            else if (endlessOffer.cost != null)
            {
                // Offers paid by watching an ad get no alert.
                if (endlessOffer.cost.specType == SpecType.STORE_ENDLESS_OFFER_AD_REWARD)
                {
                    isCanClaim = false;
                }
                // paid cost
                else if (endlessOffer.cost.specType != SpecType.CURRENCY_COIN && endlessOffer.cost.dropCount > Numeric.IdleNum.zero)
                {
                    isCanClaim = false;
                }
            }

            // The alert child and its animation trigger are switched together, "Reset" when
            // claimable and "Stop" otherwise.
            hudButton.anchorAlert.AddOrRemoveChild(isCanClaim);
            hudButton.alertAnim.SetTrigger(isCanClaim ? "Reset" : "Stop");
        }
    }
}
