/*
 * Shows the merge energy recharge countdown and opens the energy purchase dialog on click. Each
 * four-per-second update reads energy, max energy and the next recharge time from the merge event
 * manager. A model energy-change event re-runs the view's initialize.
 */
using System;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static class ResourceViewMergeEnergyExt
    {
        public static void OnInitialize(HouseGame game, HouseGameView gameView, ResourceViewMergeEnergy resourceView)
        {
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, ResourceViewMergeEnergy resourceView)
        {
            UpdateTimer(game, gameView, resourceView);
        }

        public static void OnButtonClick(HouseGame game, HouseGameView gameView, ResourceViewMergeEnergy resourceView)
        {
            UIMergeEnergyBuyDialogExt.OpenEnergyBuyDialog(game, gameView);
        }

        public static void OnModelEventMergeEnergyChanged(HouseGame game, HouseGameView gameView, ResourceViewMergeEnergy resourceView, EventsData.ModelEventMergeEnergyChangedData eventData)
        {
            resourceView.Initialize(game, gameView);
        }
        
        /// <summary>
        /// The panel hides when energy is at or above max, and also when the recharge time has
        /// already passed, since there is then no positive wait to show. Example: with energy 3 of
        /// 5 and the next recharge 125 seconds after server time, the panel shows 125 seconds in
        /// hours, minutes and seconds.
        /// </summary>
        private static void UpdateTimer(HouseGame game, HouseGameView gameView, ResourceViewMergeEnergy resourceView)
        {
            int energy = game.mergeEventManager.GetEnergy();
            int maxEnergy = game.mergeEventManager.GetMaxEnergy();
            if (energy >= maxEnergy)
            {
                resourceView.timerPanel.SetActive(false);
                return;
            }

            long nextEnergyRechargeAt = game.mergeEventManager.GetNextEnergyRechargeAt();
            long secondsToHealRemaining = nextEnergyRechargeAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (secondsToHealRemaining <= 0)
            {
                resourceView.timerPanel.SetActive(false);
                return;
            }
            resourceView.timerPanel.SetActive(true);
            resourceView.timerText.SetText(TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(secondsToHealRemaining), TimeUtil.TimeSpanFormat.h_mm_ss));
        }
    }
}
