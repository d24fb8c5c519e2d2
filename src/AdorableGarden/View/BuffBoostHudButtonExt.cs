/*
 * Drives a HUD button for a timed harvest-speed or movement-speed boost, reading both its
 * multiplier and its countdown from the boost's shared perk. OnInitialize writes the multiplier
 * label once and refreshes the countdown, and OnUpdateFourFPS only refreshes the countdown. A
 * click changes no state; it shows the buff name and multiplier as a system text message. GetPerk
 * maps the button's boost type to a perk template, and GetMultiplier reads the matching multiplier
 * variable from that perk.
 */
using System;
using I2.Loc;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class BuffBoostHudButtonExt
    {
        public static void OnInitialize(Model.GardenGame game, GardenGameView gameView, BuffBoostHudButton hudButton)
        {
            // The multiplier is formatted with two decimals, so a perk value of 1.5 appears as
            // 1.50 inside the localized multiplier term.
            var mult = GetMultiplier(game, hudButton.boostType);
            hudButton.multText.SetText(new StringParamLoc(ScriptLocalization.Common.Multiplier, mult.ToString("0.00")));

            UpdateActiveTimer(game, gameView, hudButton);
        }

        public static void OnUpdateFourFPS(Model.GardenGame game, GardenGameView gameView, BuffBoostHudButton hudButton)
        {
            UpdateActiveTimer(game, gameView, hudButton);
        }

        public static void OnButtonClick(Model.GardenGame game, GardenGameView gameView, BuffBoostHudButton hudButton)
        {
            // Stays null for any boost type other than the two handled, so the message then has no
            // buff name in front of the multiplier.
            string buffName = null;
            var mult = GetMultiplier(game, hudButton.boostType);
            if (hudButton.boostType == BoostConfirmDialog.BoostType.HarvestSpeed)
            {
                buffName = ScriptLocalization.Boost.HarvestSpeed;
            }
            else if (hudButton.boostType == BoostConfirmDialog.BoostType.MovementSpeed)
            {
                buffName = ScriptLocalization.Boost.MovementSpeed;
            }
            var txt = new StringParamLoc("{0} {1}", buffName, new StringParamLoc(ScriptLocalization.Common.Multiplier, mult.ToString("0.00")));
            MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemText(txt);
        }

        private static void UpdateActiveTimer(Model.GardenGame game, GardenGameView gameView, BuffBoostHudButton hudButton)
        {
            var perk = GetPerk(game, hudButton.boostType);
            // With no perk, or a perk whose status is None, the method returns before touching
            // timeText, so the label keeps whatever it showed last.
            if (perk == null || perk.status == Model.PerkStatus.None)
            {
                return;
            }

            var timer = perk.GetVar<IdleTimer>("unlockTillIdleTimer");
            var secLeft = 0f;
            if (timer != null)
            {
                // Remaining time is measured against the player's accumulated active play seconds,
                // read from player stats.
                var curSecPlayed = game.playerStatsManager.GetPlayerStat<double>(PlayerStat.activeSecPlayed);
                secLeft = timer.GetSecLeftWithActiveSecPlayed(curSecPlayed);
            }
            // Clamps an expired timer, for example -3 seconds left, to 0, so the formatted span
            // never goes negative.
            secLeft = Mathf.Max(0, secLeft);

            hudButton.timeText.SetText(
                TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(secLeft), TimeUtil.TimeSpanFormat.HourMinSec)
            );
        }

        private static Model.Perk GetPerk(Model.GardenGame game, BoostConfirmDialog.BoostType boostType)
        {
            if (boostType == BoostConfirmDialog.BoostType.HarvestSpeed)
            {
                // Each handled boost type maps to one shared perk template; any other type falls
                // through to null, which UpdateActiveTimer treats as no active boost.
                return game.metaPerksManager.GetOrAddPerk("WatchAdHarvestSpdSharedPerkTemplate");
            }
            else if (boostType == BoostConfirmDialog.BoostType.MovementSpeed)
            {
                return game.metaPerksManager.GetOrAddPerk("WatchAdMvSpdSharedPerkTemplate");
            }
            return null;
        }

        private static float GetMultiplier(Model.GardenGame game, BoostConfirmDialog.BoostType boostType)
        {
            if (boostType == BoostConfirmDialog.BoostType.HarvestSpeed)
            {
                var perk = GetPerk(game, boostType);
                return perk.GetVar<float>("HARVEST_SPD_MUL");
            }
            else if (boostType == BoostConfirmDialog.BoostType.MovementSpeed)
            {
                var perk = GetPerk(game, boostType);
                return perk.GetVar<float>("BOOST_MV_SPEED_MUL");
            }
            // Unknown boost types get 0, which OnInitialize would display as 0.00.
            return 0;
        }
    }
}
