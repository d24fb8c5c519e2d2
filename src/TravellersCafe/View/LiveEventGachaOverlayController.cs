/*
 * Drives the gacha version of the live-event overlay, where the first two offers in the first row
 * of the event store are a single roll and a multi roll. Most handlers pass straight to
 * LiveEventOverlayController, which handles timers, the offer-set views, closing and refresh. This
 * class adds the roll buttons, their cost widgets and their alert badges, and a roll flow. A roll
 * click checks the cost and sends a purchase view event. When the purchased offer comes back from
 * the model and is found in the event store, a coroutine plays the loot animation and then calls
 * Refresh. All handlers read and write the overlay's SeasonData.
 */
using I2.Loc;
using Miraren.Loot;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class LiveEventGachaOverlayController
    {

        #region --- Event Handling ---

        public static void OnInitialize(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            TravellersCafe.Template.LiveEventSeasonData seasonData,
            bool isLastChance)
        {
            if (seasonData == null)
            {
                SkyDebug.LogError($"[{nameof(LiveEventGachaOverlayController)}].{nameof(OnInitialize)}: Null season data");
                overlay.Close();
                return;
            }

            // Looks up the controller registered for this season's event type and uses it as the
            // gacha controller, which supplies the description, the roll-action text, the
            // multi-roll count and the chest icon used below.
            AI.SkyLiveEventGachaController controller = AI.SkyLiveEventController.GetControllerByEventType(seasonData.eventType) as AI.SkyLiveEventGachaController;
            overlay.descText.SetText(controller.GetDescription());

            // The roll offers are read from overlay.SeasonData, not from the seasonData parameter,
            // so the overlay must already hold the season data when this runs.
            SkySpecialOffer singleRollOffer = GetSingleRollOffer(overlay.SeasonData);
            overlay.uiCostSingle.Initialize(game, gameView, singleRollOffer.cost);
            overlay.rollSingleButton.buttonText.SetText(new StringParamLoc(controller.GetRollActionString(), 1));
            // The alert badge is added only when the player can afford one single roll right now;
            // Refresh recomputes it after costs or balances change.
            overlay.anchorAlertSingle.AddOrRemoveChild(game.IsHaveEnough(singleRollOffer.cost));

            SkySpecialOffer multiRollOffer = GetMultiRollOffer(overlay.SeasonData);
            overlay.uiCostMulti.Initialize(game, gameView, multiRollOffer.cost);
            // The multi button text takes its count from the controller, for example "Roll x10"
            // when GetMultiRollTimes returns 10, while the single button always passes 1.
            overlay.rollMultiButton.buttonText.SetText(new StringParamLoc(controller.GetRollActionString(), controller.GetMultiRollTimes()));
            overlay.anchorAlertMulti.AddOrRemoveChild(game.IsHaveEnough(multiRollOffer.cost));

            // The shared setup runs after the gacha-specific setup; it starts the timers and binds
            // the offer views from eventOfferSet.
            LiveEventOverlayController.OnInitialize(game, gameView, overlay, seasonData, isLastChance);
        }

        public static void OnUpdateFourFPS(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            float deltaTime)
        {
            LiveEventOverlayController.OnUpdateFourFPS(game, gameView, overlay, deltaTime);
        }

        public static void OnOfferSelected(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            string offerId)
        {
            LiveEventOverlayController.OnOfferSelected(game, gameView, overlay, offerId);
        }

        public static void OnModelEventLiveEventUpdated(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            ModelEventLiveEventUpdatedData eventData)
        {
            LiveEventOverlayController.OnModelEventLiveEventUpdated(game, gameView, overlay, eventData);
        }

        public static void OnModelEventLiveEventPurchased(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            ModelEventLiveEventPurchasedData eventData)
        {
            // The new season data is stored before the lookup, so the offer is searched in the
            // updated event store.
            overlay.SeasonData = eventData.seasonData;

            // Roll offers live in the event store. A hit means this purchase was a roll, so the
            // loot animation plays and the shared refresh is skipped here; ShowRollResults calls
            // Refresh when the animation ends. Any other offer goes to the shared handler.
            if (overlay.SeasonData.eventStore.FindOfferById(eventData.offerId) != null)
            {
                // show roll overlay
                gameView.StartCoroutine(ShowRollResults(game, gameView, overlay, eventData.rewards, eventData.bonusRewards));
                return;
            }

            LiveEventOverlayController.OnModelEventLiveEventPurchased(game, gameView, overlay, eventData);
        }

        public static void OnModelEventLiveEventTokenUpdated(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            ModelEventLiveEventTokenUpdatedData eventData)
        {
            LiveEventOverlayController.OnModelEventLiveEventTokenUpdated(game, gameView, overlay, eventData);
        }

        public static void OnRollSingleButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay)
        {
            SkyDebug.Log($"[{nameof(LiveEventGachaOverlayController)}].{nameof(OnRollSingleButtonClick)}");
            // true selects the single-roll offer at index 0, and false selects the multi-roll
            // offer at index 1.
            HandleRollButtonClick(game, gameView, overlay, true);
        }

        public static void OnRollMultiButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay)
        {
            SkyDebug.Log($"[{nameof(LiveEventGachaOverlayController)}].{nameof(OnRollMultiButtonClick)}");
            HandleRollButtonClick(game, gameView, overlay, false);
        }

        public static void OnCollectionButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay)
        {
            SkyDebug.Log($"[{nameof(LiveEventGachaOverlayController)}].{nameof(OnCollectionButtonClick)}");

            // The rewards collection overlay is built from a prefab in an asset bundle, named
            // after the GachaRewardsOverlay type.
            SkyAssetPrefab prefab = new(AssetLoadType.Bundle, "liveevent/gacha/shared/prefabs", nameof(LiveEvent.Gacha.GachaRewardsOverlay));

            LiveEvent.Gacha.GachaRewardsOverlay overlayView = MonoBehaviourSingleton<UIOverlayController>.instance
                .CreateOverlay<LiveEvent.Gacha.GachaRewardsOverlay>(prefab, null, true);
            // The collection view gets the overlay's current season data, so it reflects the
            // latest purchase or token update that this overlay has stored.
            overlayView.Initialize(game, gameView, overlay.SeasonData);
            overlayView.Open();
        }

        public static void OnCloseButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay)
        {
            LiveEventOverlayController.OnCloseButtonClick(game, gameView, overlay);
        }

        #endregion

        #region --- Private Functions ---

        private static void HandleRollButtonClick(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            bool isSingleRoll)
        {
            // Without season data there are no offers to index, so the click is ignored.
            if (overlay.SeasonData == null)
            {
                return;
            }

            // we enforce single roll as offer[0] and multi roll as offer[1] in row[0]
            SkySpecialOffer offer = isSingleRoll ?
                overlay.SeasonData.eventStore.offerRows[0].offers[0] :
                overlay.SeasonData.eventStore.offerRows[0].offers[1];
            // Affordability is checked on the client before any purchase event is sent. Unlike the
            // offer-set path, the ad flag and the second flag are both passed as false.
            if (game.IsHaveEnough(offer.cost))
            {
                gameView.OnViewEventLiveEventOfferPurchase(
                        EventDataPool.instance.GetViewEventLiveEventOfferPurchaseData(
                            offer.id,
                            false,
                            false,
                            overlay.IsLastChance));
            }
            else
            {
                // Shows a localized "not enough" floating message that includes the name of the
                // cost's loot type.
                UIUtil.AddFloatingText(new StringParamLoc(I2.Loc.ScriptLocalization.Common.NotEnough, offer.cost.GetLootName()), 1.5f, 1);
            }
        }

        /// <summary>
        /// Called after a roll animation finishes. It first refreshes the shared offer views, then
        /// re-reads both roll costs, because the balances may have changed.
        /// </summary>
        public static void Refresh(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay)
        {
            LiveEventOverlayController.Refresh(game, gameView, overlay);
            overlay.uiCostSingle.Refresh();
            SkySpecialOffer singleOffer = GetSingleRollOffer(overlay.SeasonData);
            overlay.anchorAlertSingle.AddOrRemoveChild(game.IsHaveEnough(singleOffer.cost));
            overlay.uiCostMulti.Refresh();
            SkySpecialOffer multiOffer = GetMultiRollOffer(overlay.SeasonData);
            overlay.anchorAlertMulti.AddOrRemoveChild(game.IsHaveEnough(multiOffer.cost));
        }

        /// <summary>
        /// Assumes row 0 of the event store has at least one offer; an empty row throws an index
        /// exception.
        /// </summary>
        private static SkySpecialOffer GetSingleRollOffer(LiveEventSeasonData seasonData)
        {
            return seasonData.eventStore.offerRows[0].offers[0];
        }

        /// <summary>
        /// Assumes row 0 holds at least two offers; with only one, the multi-roll lookup throws.
        /// </summary>
        private static SkySpecialOffer GetMultiRollOffer(LiveEventSeasonData seasonData)
        {
            return seasonData.eventStore.offerRows[0].offers[1];
        }

        /// <summary>
        /// A coroutine started on gameView so it can wait for the loot animation before refreshing
        /// the buttons and badges.
        /// </summary>
        private static IEnumerator ShowRollResults(
            Core.CoreGame game,
            CoreGameView gameView,
            LiveEventGachaOverlay overlay,
            global::LootData.Chest[] rewards,
            global::LootData.Chest[] bonusRewards)
        {
            SkyLiveEventGachaController controller = SkyLiveEventController.GetControllerByEventType(overlay.SeasonData.eventType) as SkyLiveEventGachaController;
            LootGainSubView lootGainSubView = gameView.GetSubView<LootGainSubView>();
            // Yields until the loot-gain overlay, including its bonus chests, has finished
            // playing. The overlay uses the controller's chest-open icon and this overlay's bonus
            // prefab.
            yield return LootGainSubViewController.PlayLootGainOverlayWithBonusRewards(game, gameView, lootGainSubView, overlay.chestOpenBonusPrefab, rewards, bonusRewards, new LootGainSubView.LootGainOverlayOptions(null, false, controller.GetChestOpenIcon()));

            // The refresh runs only after the animation, so the costs and alert badges do not
            // change while the rewards are still showing.
            Refresh(game, gameView, overlay);
        }

        #endregion
    }
}
