/*
 * Keeps the decor series HUD button's countdown and alert current and opens the decor series
 * overlay on click. The timer refreshes on the four-per-second tick, but only while the button's
 * object is active. The alert refreshes on init and on each decor series changed or purchased
 * event. Both read state through DecorSeriesOfferGardenAISubControllerExt.
 */
using System;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSeriesHudButtonExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, DecorSeriesHudButton hudButton)
        {
            UpdateTimer(game, gameView, hudButton);
            UpdateAlert(game, gameView, hudButton);
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, DecorSeriesHudButton hudButton)
        {
            if (hudButton.gameObject.activeSelf)
            {
                UpdateTimer(game, gameView, hudButton);
            }
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, DecorSeriesHudButton hudButton)
        {
            OpenDecorSeriesView(game, gameView);
        }

        public static void OnModelEventDecorSeriesChanged(GardenGame game, GardenGameView gameView, DecorSeriesHudButton hudButton, ModelEventDecorSeriesChangedData eventData)
        {
            UpdateAlert(game, gameView, hudButton);
        }

        public static void OnModelEventDecorSeriesPurchased(GardenGame game, GardenGameView gameView, DecorSeriesHudButton hudButton, ModelEventDecorSeriesPurchasedData eventData)
        {
            UpdateAlert(game, gameView, hudButton);
        }
        public static void OpenDecorSeriesView(GardenGame game, GardenGameView gameView)
        {
            // Addressable prefab; when Create returns null the error is logged and nothing opens.
            SkyAssetPrefab prefabRef = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, "meta/decorseries/prefabs", "DecorSeriesView");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            DecorSeriesView view = overlaySubView.Create<DecorSeriesView>(prefabRef);
            if (view == null)
            {
                SkyDebug.LogError("[DecorSeriesHudButtonExt].OpenDecorSeriesView DecorSeriesView prefab missing");
                return;
            }
            // Initialized before Open so titles, timer, cards and states are set when the overlay
            // appears.
            view.Initialize(game, gameView);
            overlaySubView.Open(view);
        }

        static void UpdateTimer(GardenGame game, GardenGameView gameView, DecorSeriesHudButton hudButton)
        {
            // An inactive offer counts as an end time of 0, so the difference is negative and
            // shows zero; with an end at 1000 and a server time of 940 it shows 60 seconds.
            long restTime = (DecorSeriesOfferGardenAISubControllerExt.IsActive(game)
                ? DecorSeriesOfferGardenAISubControllerExt.GetWindowEndAt()
                : 0) - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (restTime < 0)
            {
                restTime = 0;
            }
            hudButton.timerText.SetText(TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(restTime), TimeUtil.TimeSpanFormat.SECOND), true);
        }

        static void UpdateAlert(GardenGame game, GardenGameView gameView, DecorSeriesHudButton hudButton)
        {
            if (game == null)
            {
                return;
            }

            // The alert is on only when the next step index is 0; any other value clears it.
            bool isCanClaim = DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(game) == 0;

            // The alert child and its animation trigger are switched together, "Reset" when on and
            // "Stop" when off.
            hudButton.anchorAlert.AddOrRemoveChild(isCanClaim);
            hudButton.alertAnim.SetTrigger(isCanClaim ? "Reset" : "Stop");
        }
    }
}
