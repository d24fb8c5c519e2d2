/*
 * Drives the pet-event HUD button. It sets a lock, a timer icon, a "new" badge and an alert badge.
 * A click opens the pet incubator overlay or a tooltip that counts down to the next event.
 * OnInitialize recomputes every indicator and also handles event-id changes, level changes and
 * guide completion, while the four-per-second tick and resource updates refresh only the alerts.
 * The tooltip handle lives in the button's Tooltip field: OnButtonClick sets it and
 * CloseInactiveEventTooltip clears it.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.Util.Config;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class PetHudButtonExt
    {
        /// <summary>
        /// An incubator overlay that is already open is reused as it is. A new one is created and
        /// initialized from the inline prefab only when none is open, so isLastChance only reaches
        /// a freshly created overlay; either way the overlay is opened and returned.
        /// </summary>
        public static UIOverlay OpenPetIncubatorView(GardenGame game, GardenGameView gameView, bool isLastChance)
        {
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            UIPetIncubatorView ui = overlaySubView.GetOpenedOverlay<UIPetIncubatorView>();
            if (ui == null)
            {
                SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.Inline, "event/pet/incubator/prefabs", "UIPetIncubatorView");
                ui = overlaySubView.Create<UIPetIncubatorView>(prefab);
                ui.Initialize(game, gameView, isLastChance);
            }

            overlaySubView.Open(ui);
            return ui;
        }

        public static void OnInitialize(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            // The button is always made visible; the locked and waiting states show through the
            // lock and timer indicators instead.
            petButton.gameObject.SetActive(true);

            UpdateTimer(game, gameView, petButton);
            UpdateLock(game, gameView, petButton);
            UpdateAlerts(game, gameView, petButton);
            // Any tooltip is closed on every reinitialization, so one opened before an unlock or
            // event change does not keep outdated text.
            CloseInactiveEventTooltip(petButton);
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            UpdateAlerts(game, gameView, petButton);
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            petButton.anchorLock?.Unload();
            petButton.anchorAlert?.Unload();

            // CloseTooltip takes no argument and closes whatever tooltip the sub-view shows, so
            // unload only calls it when this button holds one.
            if (petButton.Tooltip != null)
            {
                CloseInactiveEventTooltip(petButton);
            }
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            // Locked shows the locked message. Unlocked with an active event opens the incubator.
            // Unlocked without one opens or refreshes the countdown tooltip.
            if (PetEventGardenAISubControllerExt.IsPetsUnlocked(game))
            {
                var activeEvent = PetEventDef.GetActive();
                if (activeEvent != null)
                {
                    OpenPetIncubatorView(game, gameView, false);
                    return;
                }

                // A tooltip is opened only when the button has none or its last one was closed, so
                // repeated taps refresh the same tooltip rather than opening another.
                if (petButton.Tooltip == null || petButton.Tooltip.IsOpen == false)
                {
                    var tooltipSubView = MetaManager.instance.view.GetSubView<TooltipSubView>();
                    petButton.Tooltip = tooltipSubView.OpenTooltip(petButton.TooltipPosition);
                }

                UpdateInactiveEventTooltip(game, petButton);
                return;
            }

            PetEventGardenAISubControllerExt.ShowPetsLockedMessage(game);
        }

        public static void OnModelEventPetEventIdChanged(GardenGame game, GardenGameView gameView,
            PetHudButton petButton, ModelEventPetEventIdChangedData eventData)
        {
            OnInitialize(game, gameView, petButton);
        }

        public static void OnModelEventPlayerStatUpdated(GardenGame game, GardenGameView gameView,
            PetHudButton petButton, ModelEventPlayerStatUpdatedData eventData)
        {
            // Other stats are ignored; a level change reruns the full initialization, which
            // re-evaluates the lock, timer and alerts.
            if (eventData.playerStat == PlayerStat.level)
            {
                OnInitialize(game, gameView, petButton);
            }
        }


        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, PetHudButton petButton,
            ModelEventResourceUpdatedData eventData)
        {
            if (PetEventGardenAISubControllerExt.IsPetsUnlocked(game) == false)
                return;

            // Only a positive PET_EVENT_EXP amount triggers a refresh here; a drop to zero is
            // picked up by the four-per-second alert refresh.
            if (eventData.specType == SpecType.PET_EVENT_EXP && eventData.newValue > IdleNum.zero)
            {
                UpdateAlerts(game, gameView, petButton);
            }
        }

        public static void OnModelEventGuideCompleted(GardenGame game, GardenGameView gameView, PetHudButton petButton,
            ModelEventGuideCompletedData eventData)
        {
            OnInitialize(game, gameView, petButton);
        }

        /// <summary>
        /// Tooltip is cleared even when no TooltipSubView exists, so the next click opens a fresh
        /// tooltip.
        /// </summary>
        private static void CloseInactiveEventTooltip(PetHudButton petButton)
        {
            var tooltipSubView = MetaManager.instance.view.GetSubView<TooltipSubView>();
            if (tooltipSubView != null)
            {
                tooltipSubView.CloseTooltip();
            }

            petButton.Tooltip = null;
        }

        /// <summary>
        /// If an event became active after the tooltip opened, the tooltip is closed rather than
        /// filled, because clicks in that state open the incubator instead.
        /// </summary>
        private static void UpdateInactiveEventTooltip(GardenGame game, PetHudButton petButton)
        {
            var tooltip = petButton.Tooltip;
            if (tooltip == null)
                return;

            var activeEvent = PetEventDef.GetActive();
            if (activeEvent != null)
            {
                CloseInactiveEventTooltip(petButton);
                return;
            }

            tooltip.SetTitle(ScriptLocalization.Pet_Event.Name);
            var nextEvent = PetEventDef.GetNextUpcomingEvent();
            if (nextEvent == null)
            {
                tooltip.SetDesc(ScriptLocalization.Pet_Event.NoActive);
                return;
            }

            // The next event's startAt Unix seconds minus server time. For example, a start 90000
            // seconds ahead gives a span of 1 day 1 hour. A start already passed gives a negative
            // span, which is clamped to zero below.
            System.TimeSpan durationUntilStart = System.TimeSpan.FromSeconds(nextEvent.startAt - ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds());
            if (durationUntilStart < System.TimeSpan.Zero)
            {
                durationUntilStart = System.TimeSpan.Zero;
            }

            tooltip.SetDesc(new Miraren.Localize.StringParamLoc(
                ScriptLocalization.Pet_Event.NextEventTooltip,
                TimeUtil.GetTimeSpanString(durationUntilStart, TimeUtil.TimeSpanFormat.Locale_d_hh_mm_ToMinute_Brief)));
        }

        private static void UpdateTimer(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            // The timer icon shows only while pets are unlocked and no event is active, that is,
            // while the player waits for the next event; the lock child below is present exactly
            // when pets are locked.
            if (PetEventGardenAISubControllerExt.IsPetsUnlocked(game) == false)
            {
                petButton.iconTimer.SetActive(false);
                return;
            }

            var activeEvent = PetEventDef.GetActive();
            if (activeEvent != null)
            {
                petButton.iconTimer.SetActive(false);
                return;
            }

            petButton.iconTimer.SetActive(true);
        }

        private static void UpdateLock(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            bool isUnlocked = PetEventGardenAISubControllerExt.IsPetsUnlocked(game);
            petButton.anchorLock.AddOrRemoveChild(!isUnlocked);
        }

        /// <summary>
        /// With the live-ops alert config check on, an unlocked, active, never-opened event shows
        /// "new" and hides the alert. Otherwise the alert is off when locked, with no active event,
        /// or at max pet level. It comes on when positive PET_EVENT_EXP, claimable bear currency or
        /// a qualifying store offer is found, each source checked only if the earlier ones did not
        /// qualify.
        /// </summary>
        private static void UpdateAlerts(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            var isUnlocked = PetEventGardenAISubControllerExt.IsPetsUnlocked(game);

            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                var ev = PetEventDef.GetActive();
                var isNewEventTime = isUnlocked && ev != null
                                                && game.petEventManager.wasEventOpened == false;
                // When anchorNew is not set the badge is skipped, but a new event still hides the
                // alert.
                petButton.anchorNew?.AddOrRemoveChild(isNewEventTime);
                if (isNewEventTime)
                {
                    petButton.anchorAlert.AddOrRemoveChild(false);
                    return;
                }
            }

            if (isUnlocked == false)
            {
                petButton.anchorAlert.AddOrRemoveChild(false);
                return;
            }

            var petCfg = PetEventDef.GetActive();
            if (petCfg == null)
            {
                petButton.anchorAlert.AddOrRemoveChild(false);
                return;
            }

            var petCtrl = PetEventController.GetPetEventController(petCfg.type);
            var petTemplate = UnitTemplate.GetUnitById(petCfg.petTemplateId);
            var maxPetLvl = petCtrl.GetPetMaxLvl();
            // Once petLvl reaches the controller's max level the alert stays off whatever the
            // resources.
            if (game.petEventManager.petLvl >= maxPetLvl)
            {
                petButton.anchorAlert.AddOrRemoveChild(false);
                return;
            }

            var isHaveEnoughForNonPremiumOffer =
                game.petEventManager.resourceManager.Get(SpecType.PET_EVENT_EXP)  > IdleNum.zero;

            if (isHaveEnoughForNonPremiumOffer == false)
            {
                isHaveEnoughForNonPremiumOffer = IsHaveGrandmaRewards(game, gameView, petButton);
            }

            if (isHaveEnoughForNonPremiumOffer == false && game.storeManager.skyStoreData != null)
            {
                // Store offers count only after at least 43200 seconds of server time since the
                // event overlay was last opened. For example, an open 36000 seconds ago keeps them
                // out of the check.
                long lastOfferOpenAt = petCtrl.GetLastEventOverlayOpenAt(game);
                long timeSinceLastOpen = Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - lastOfferOpenAt;
                if (timeSinceLastOpen >= 43200) //12h
                {
                    var bearSkinOfferSet = game.storeManager.skyStoreData?.GetOfferSetByOfferId("Pet_BearSkin_Offer") as SkySpecialOfferSet;
                    if (bearSkinOfferSet != null)
                    {
                        var now = Miraren.ServerTimeSubManager.serverTimeNow;
                        // The bear-skin offer counts only inside its window: start inclusive, end
                        // exclusive.
                        if (bearSkinOfferSet.start <= now && now < bearSkinOfferSet.end)
                        {
                            isHaveEnoughForNonPremiumOffer = true;
                        }
                    }

                    if (isHaveEnoughForNonPremiumOffer == false)
                    {
                        var petDailySets = game.storeManager.skyStoreData.petDailySets;
                        if (petDailySets != null)
                        {
                            // Stops at the first affordable daily offer; the inner break leaves
                            // only one set, so the outer check repeats it to end the loop over all
                            // sets.
                            foreach (var set in petDailySets)
                            {
                                foreach (var offer in set.offers)
                                {
                                    isHaveEnoughForNonPremiumOffer =
                                        ViewStoreUtil.IsHaveEnoughForNonPremiumOffer(game, offer);
                                    if (isHaveEnoughForNonPremiumOffer)
                                        break;
                                }

                                if (isHaveEnoughForNonPremiumOffer)
                                    break;
                            }

                        }
                    }
                }
            }

            petButton.anchorAlert.AddOrRemoveChild(isHaveEnoughForNonPremiumOffer);
        }

        private static bool IsHaveGrandmaRewards(GardenGame game, GardenGameView gameView, PetHudButton petButton)
        {
            // Uses the event id saved in petEventManager rather than the active event; a missing
            // definition or controller yields false.
            var eventDef = PetEventDef.GetById(game.petEventManager?.eventId);
            if (eventDef == null)
                return false;

            return PetEventController.GetPetEventController(eventDef.type)?
                       .IsBearCurrencyReadyToClaim(game) ?? false;
        }
    }
}
