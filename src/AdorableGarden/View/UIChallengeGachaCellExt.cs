/*
 * Shows the current challenge gacha's info and how many draws remain. Initialize feeds the active
 * event and its entry-ready challenge into the info widget, and the gacha-items model event
 * recomputes the remaining count from the purchase count.
 */
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIChallengeGachaCellExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeGachaCell cell)
        {
            var eventDef = HouseChallengeEventDef.GetCurActive();
            var challengeDef = eventDef?.GetHouseChallengeDefReadyForEntry();
            cell.gachaInfo.Initialize(game, gameView, eventDef, challengeDef);
            UpdateAvailableCount(game, gameView, cell);
        }

        public static void OnModelEventChallengeGachaItemsUpdated(HouseGame game, HouseGameView gameView, UIChallengeGachaCell cell, ModelEventChallengeGachaItemsUpdatedData eventData)
        {
            UpdateAvailableCount(game, gameView, cell);
        }

        private static void UpdateAvailableCount(HouseGame game, HouseGameView gameView, UIChallengeGachaCell cell)
        {
            int usedCount = ChallengeHouseAISubControllerExt.GetChallengeGachaPurchaseCount(game);
            int maxCount = 1;
            // Remaining draws are max(0, 1 − purchases): 0 purchases give 1, and any purchase
            // gives 0. The owned panel and its count text show only for values above one, so with
            // this cap the panel stays hidden.
            int availableCount = Mathf.Max(0, maxCount - usedCount);

            if (availableCount > 1)
            {
                cell.ownedPanel.SetActive(true);
                cell.ownedCountText.SetText((string)new StringParamLoc(ScriptLocalization.Common.Count, availableCount), true);
            }
            else
            {
                cell.ownedPanel.SetActive(false);
            }
        }
    }
}
