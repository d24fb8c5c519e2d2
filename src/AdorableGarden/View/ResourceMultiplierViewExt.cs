/*
 * Shows or hides a multiplier label beside a resource view. The label is visible only for coins in
 * a GardenGame whose idle coin stat is above 1, and it shows that value through the localized
 * multiplier text. Any other game type or resource hides the panel. A change to the coin idle stat
 * reruns Initialize to refresh the label.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public static class ResourceMultiplierViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, ResourceMultiplierView multView)
        {
            if (game is GardenGame gardenGame && multView.specType == SpecType.ResourceCoins)
            {
                var idleCoinSpeedup = gardenGame.idleStatsManager.GetOrAdd(IdleStatsType.Coin).GetValue();
                // A value of exactly 1 or lower hides the panel; only values above 1 show the
                // label.
                if (idleCoinSpeedup > 1)
                {
                    multView.panel.SetActive(true);
                    multView.multiplierText.SetText(new StringParamLoc(ScriptLocalization.Common.Multiplier, idleCoinSpeedup));
                }
                else
                {
                    multView.panel.SetActive(false);
                }
            }
            else
            {
                multView.panel.SetActive(false);
            }
        }

        #region User Event

        #endregion

        #region Model Event

        public static void OnModelEventIdleStatChanged(BaseGame game, BaseGameView gameView, ResourceMultiplierView multView, ModelEventIdleStatChangedData eventData)
        {
            // Changes to other stat types are ignored.
            if (eventData.type == IdleStatsType.Coin)
            {
                Initialize(game, gameView, multView);
            }
        }

        #endregion
    }
}
