/*
 * Opens the battle-pass overlay when the game has a battle-pass id. It creates BattlePassView from
 * its prefab, initializes it with the game, the view and that id, marks the event as opened, and
 * then opens it on the overlay sub-view.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBattlePassOpenRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassOpenRequestedData)myEventData;
            SkyDebug.Log($"[GardenViewEventBattlePassOpenRequestedAIHandler].ExecuteInternal");
            
            // The null-conditional covers both a missing manager and a null or empty id; in each
            // case no view is created and wasEventOpened is left as it was.
            if (string.IsNullOrEmpty(context.Game.battlePassManager?.battlePassId)) 
                return;

            var overlayAssetPrefab = new SkyAssetPrefab(AssetLoadType.HashAssetPrefabsIAP,
                "meta/battlepass/prefabs", "BattlePassView");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            var battlePassView = overlaySubView.Create<BattlePassView>(overlayAssetPrefab);
            battlePassView.Initialize(context.Game, context.View, context.Game.battlePassManager.battlePassId);
            context.Game.battlePassManager.wasEventOpened = true;
            overlaySubView.Open(battlePassView);
        }
    }
}
