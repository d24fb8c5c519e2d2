/*
 * Runs the HUD button for the watch-ad boost. OnInitialize shows the button only once the related
 * tutorial is complete, fills the power and duration labels from heart-level perk values and then
 * draws the timer state. OnUpdateFourFPS redraws the timer state on each tick. A heart level-up
 * runs the whole initialisation again, while a change to the AdSkipTicket resource refreshes only
 * the ads info. A click raises a pooled view event and does nothing else.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Buff;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using System;

namespace Miraren.AdorableGarden.View {

    public static class AdBoostHudButtonExt {

        #region Members

        /// <summary>
        /// Both sprites are static and shared by every button. This one, the P rectangle, marks the
        /// state where a boost is counting down.
        /// </summary>
        private static SkyAssetSprite ActiveButtonSprite = new SkyAssetSprite(AssetLoadType.Resources, "bundled/ui/textures.hd", "Button_Rectangle_P", "Button_Rectangle_P");
        /// <summary>
        /// Used whenever no time is left or the perk is inactive.
        /// </summary>
        private static SkyAssetSprite InactiveButtonSprite = new SkyAssetSprite(AssetLoadType.Resources, "bundled/ui/textures.hd", "Button_Rectangle_Y", "Button_Rectangle_Y");

        #endregion

        #region Initialize

        public static void OnInitialize(GardenGame game, GardenGameView gameView, AdBoostHudButton hudButton) {
            // Visibility is set again on every call, so the re-initialisation after a heart
            // level-up can reveal a button that was hidden before.
            hudButton.gameObject.SetActive(GuideAIGardenWatchAdBoostTutorialSubController.IsCompleted(game));
            hudButton.adsInfo.Initialize(game, gameView);
            hudButton.boostText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.AdBoost.BoostValue, game.GetHeartLvlPerkValue(SpecType.WatchAdBoostPowerFlatLvPerkValue)));
            // The perk value is scaled by 300 into seconds. The label then shows that figure
            // divided by 60, so a perk value of 2 gives 600 seconds and the label shows 10.
            IdleNum secondsBoost = 300d * game.GetHeartLvlPerkValue(SpecType.WatchAdBoostTimeFlatLvPerkValue);
            hudButton.durationText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Perks.ValueAddTime, secondsBoost / 60d));
            UpdateActiveTimer(game, gameView, hudButton);
        }

        #endregion

        #region Save / Load

        #endregion

        #region Update

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, AdBoostHudButton hudButton) {
            UpdateActiveTimer(game, gameView, hudButton);
        }

        #endregion

        #region Events

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, AdBoostHudButton hudButton) {
            // The view only reports the request here. Starting the ad and the boost is left to
            // whoever listens to this event.
            gameView.ViewEventWatchAdBoostRequested?.Invoke(EventDataPool.instance.GetViewEventWatchAdBoostRequestedData());
        }

        public static void OnModelEventHeartLvlUp(GardenGame game, GardenGameView gameView, AdBoostHudButton hudButton, ModelEventHeartLvlUpData eventData) {
            OnInitialize(game, gameView, hudButton);
        }

        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, AdBoostHudButton hudButton, ModelEventResourceUpdatedData eventData) {
            if (eventData.specType == SpecType.AdSkipTicket) {
                // Only the ads info depends on skip tickets, so the labels and the timer are left
                // as they are.
                hudButton.adsInfo.Initialize(game, gameView);
            }
        }

        #endregion

        #region Update Active Timer

        /// <summary>
        /// Called on initialise and at four updates per second, so the countdown text, the bar and
        /// the sprite never lag more than one tick behind.
        /// </summary>
        private static void UpdateActiveTimer(GardenGame game, GardenGameView gameView, AdBoostHudButton hudButton) {
            SkyAssetSpriteRenderer spriteRenderer = hudButton.button.buttonGraphic.GetComponent<SkyAssetSpriteRenderer>();

            // GetOrAddPerk creates the shared perk if it is missing, so the lookup itself never
            // yields "no perk".
            Perk perk = game.metaPerksManager.GetOrAddPerk(PerkTemplateKey.WatchAdBoostSharedPerkTemplate.ToString());
            if (perk.status != PerkStatus.Inactive) {
                IdleTimer timer = perk.GetVar<IdleTimer>("unlockTillIdleTimer");
                float secLeft = 0f;
                if (timer != null) {
                    // Time left is read from the perk's "unlockTillIdleTimer" variable and
                    // measured against the ActiveSecPlayedBoost player stat. If the timer is
                    // missing, secLeft stays 0 and the button shows the inactive look.
                    secLeft = timer.GetSecLeftWithActiveSecPlayed(game.playerStatsManager.GetPlayerStat<double>(PlayerStat.ActiveSecPlayedBoost));
                }

                bool isActive = secLeft > 0f;
                hudButton.boostActivePanel.SetActive(isActive);

                if (isActive) {
                    // For example, secLeft of 90 gives a short time-span string for 90 seconds,
                    // and the bar is filled to 90 out of the current maximum.
                    hudButton.activeTimeText.SetText(TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(secLeft), TimeUtil.TimeSpanFormat.Short));

                    // The maximum is fetched on every tick, so the bar scale follows any change in
                    // the total boost length.
                    float maxDuration = BuffWatchAdBoost.GetMaxTotalAdBoostSec(game);
                    hudButton.activeTimeBar.UpdateMaxValue(maxDuration);
                    hudButton.activeTimeBar.UpdateValue(secLeft);

                    spriteRenderer.SetAndUpdateSprite(ActiveButtonSprite);
                } else {
                    spriteRenderer.SetAndUpdateSprite(InactiveButtonSprite);
                }
            } else {
                // An inactive perk hides the countdown panel whatever its timer holds.
                hudButton.boostActivePanel.SetActive(false);

                spriteRenderer.SetAndUpdateSprite(InactiveButtonSprite);
            }
        }

        #endregion

    }

}
