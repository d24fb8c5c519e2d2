/*
 * Opens the battle pass overlay when a season is active, then claims rewards left over from
 * expired seasons. The work runs as a coroutine on the view, so the one-second wait after opening
 * the overlay does not block the handler.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventBattlePassOpenRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var _ = (ViewEventBattlePassOpenRequestedData)myEventData;
            context.view.StartCoroutine(HandleOpenBattlePassView(context));
        }

        private IEnumerator HandleOpenBattlePassView(GameLogicContext context)
        {
            // With no active season the overlay is skipped and the expired-reward claim runs at
            // once, in the same frame the coroutine starts.
            var startWaitForOpenDialogAnimationDone = BattlePassSeasonData.GetActive() != null;
            if (startWaitForOpenDialogAnimationDone)
            {
                var prefab = new SkyAssetPrefab(AssetLoadType.Addressable, "shared/battlepass/prefabs", "BattlePassOverlay");
                var battlePassOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<BattlePassOverlay>(prefab);
                battlePassOverlay.Initialize(context.game, context.view);
                battlePassOverlay.Open();
                yield return new WaitForSeconds(1.0f);
            }

            // This runs whether or not the overlay was opened.
            BattlePassAISubControllerExt.ClaimExpiredBattlePassRewards(context);
        }
    }
}
