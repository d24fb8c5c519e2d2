/*
 * Opens the fairy management overlay when the sanctuary fence decor is clicked. The overlay
 * controller creates it or reopens it, and it is then initialized with the game model and view.
 * The event data is not read.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorSanctuaryFenceClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var prefab = new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/ui/fairy/prefabs", "FairyManageOverlay");
            var fairyManageOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.
                CreateOrOpenOverlay<FairyManageOverlay>(prefab);
            fairyManageOverlay.Initialize(context.game, context.view);
        }
    }
}
