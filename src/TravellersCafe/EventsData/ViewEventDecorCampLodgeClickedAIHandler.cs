/*
 * Opens the treasure hunt overlay when the camp lodge decor is clicked, creating it or reopening
 * an existing one, and initializes it with the game context each time. The event data is not read.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorCampLodgeClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var prefab = new SkyAssetPrefab(AssetLoadType.Addressable, "camp/treasurehunt/prefabs", "TreasureHuntOverlay");
            var overlay = MonoBehaviourSingleton<UIOverlayController>.instance.
                CreateOrOpenOverlay<TreasureHuntOverlay>(prefab);
            overlay.Initialize(context);
        }
    }
}
