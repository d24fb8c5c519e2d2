/*
 * Guards a battle pass purchase request from the view before the AI sub-controller makes the
 * purchase. The current season must exist and be active, and the player must not already own a
 * premium level. Each refusal logs the reason and returns without buying anything.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventBattlePassPurchaseAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassPurchaseData) myEventData;
            // The null-conditional avoids a throw when the manager is missing; in that case the
            // season lookup below receives a null id.
            var seasonId = context.game.battlePassManager?.battlePassId;
            var seasonData = BattlePassSeasonData.GetById(seasonId);
            if (seasonData == null)
            {
                SkyDebug.LogError($"[ViewEventBattlePassPurchaseAIHandler] invalid seasonData: " + seasonId);
                return;
            }

            if (!seasonData.IsActive())
            {
                // Logs the server clock in Unix seconds beside the season's start and end, so a
                // refused purchase can be checked against the season window.
                var localTime = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
                SkyDebug.Log($"[ViewEventBattlePassPurchaseAIHandler] Season is not active: " +
                             $"{context.game.battlePassManager.battlePassId} nowUnix: {localTime} " +
                             $"startAt: {seasonData.startAt} endAt: {seasonData.endAt}");
                SkyDebug.LogError("[ViewEventBattlePassPurchaseAIHandler] season is not active");
                return;
            }

            // Any premium level above zero counts as owned, so the request is refused whether it
            // asks for the elite variant or not.
            if (context.game.battlePassManager.GetPremiumLvl() > 0)
            {
                SkyDebug.Log($"[ViewEventBattlePassPurchaseAIHandler].Purchase " +
                             $"Already Purchased: {context.game.battlePassManager.GetPremiumLvl()} " +
                             $"SeasonId: {context.game.battlePassManager.battlePassId}");
                SkyDebug.LogError("[ViewEventBattlePassPurchaseAIHandler].Purchase Already Purchased");
                return;
            }

            // The elite flag from the view is passed on unchanged.
            context.ai.GetSubController<BattlePassAISubController>().Purchase(eventData.isElite);
        }
    }
}
