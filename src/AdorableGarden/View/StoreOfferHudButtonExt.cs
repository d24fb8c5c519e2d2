/*
 * Drives a single HUD button for a store offer. It shows the offer's icon, a countdown for
 * time-limited offer sets, and opens a popup or a details view when clicked. Initialize places the
 * icon prefab from the offer's generator and sets the timer once, and OnUpdateFourFPS keeps the
 * timer current afterwards. Once a time-limited set has ended, the button deactivates itself.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class StoreOfferHudButtonExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, StoreOfferHudButton hudButton, SkySpecialOfferSetBase offerSet, string offerId)
        {
            // The icon prefab comes from the generator matched to the offer id; without one, the
            // button shows no icon.
            var iconAnchorAsset = SkyOfferGenerator.GetGeneratorByOfferId(offerId).GetIconPrefab();
            if (iconAnchorAsset != null)
            {
                hudButton.anchorIcon.SetPrefab(iconAnchorAsset);
                hudButton.anchorIcon.AddChild();
            }

            UpdateTimer(game, gameView, hudButton);
        }

        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, StoreOfferHudButton hudButton)
        {
            UpdateTimer(game, gameView, hudButton);
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, StoreOfferHudButton hudButton)
        {
            // The offer is looked up again at click time from the stored set and id, so an offer
            // removed since the button was built is reported and ignored.
            SkySpecialOffer offer = hudButton.OfferSet.FindOfferById(hudButton.OfferId);
            if (offer == null)
            {
                SkyDebug.LogError($"[StoreOfferHudButtonExt].OnButtonClick Offer not found: {hudButton.OfferId}");
                return;
            }

            if (SkyOfferGenerator.GetGeneratorByOfferId(hudButton.OfferId).GetPopupPrefab() != null)
            {
                // The popup is opened with its own shown event turned off, and the offer-shown
                // model event is raised just after. The event therefore fires exactly once for
                // this path.
                ViewStoreUtil.OpenPopupView(game, gameView, offer, isInvokeShownEvent: false);
                game.ModelEventOfferShown?.Invoke(EventDataPool.instance.GetModelEventOfferShownData(hudButton.OfferId));
            }
            else
            {
                ViewStoreUtil.OpenDetailsView(game, gameView, offer);
            }
        }

        private static void UpdateTimer(BaseGame game, BaseGameView gameView, StoreOfferHudButton hudButton)
        {
            // Only SkySpecialOfferSet sets have an end time; buttons for other sets show no timer.
            if (hudButton.OfferSet is SkySpecialOfferSet limitedOfferSet)
            {
                var timeLeft = limitedOfferSet.end - ServerTimeSubManager.serverTimeUtc;
                // Measured against server time; at or past the end, the whole button is hidden
                // rather than showing zero.
                if (timeLeft <= System.TimeSpan.Zero)
                {
                    hudButton.gameObject.SetActive(false);
                    return;
                }

                hudButton.gameObject.SetActive(true);
                hudButton.timerText.gameObject.SetActive(true);
                hudButton.timerText.SetText(TimeUtil.GetTimeSpanString(timeLeft, TimeUtil.TimeSpanFormat.TimerFormatDayHourMinSec));
            }
            else
            {
                hudButton.timerText.gameObject.SetActive(false);
            }
        }
    }
}
