/*
 * Opens the bakery's bread baking overlay when the oven decor is clicked and initializes it with
 * the game context. If the overlay controller returns no view, the click is ignored.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorBakeryOvenClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        /// <summary>
        /// Public field with the addressable location of the bread baking view, reused by every
        /// click this handler instance handles.
        /// </summary>
        public SkyAssetPrefab bakeBreadViewPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, "bakery/bakebread/prefabs", "BakeryBakeBreadView");
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var data = eventData as ViewEventDecorClickedData;
            var room = context.game.GetRoomByDecorSlot(data.decorSlot.templateId);
            var bakeBreadView = MonoBehaviourSingleton<UI.MetaUI.UIOverlayController>.instance.CreateOverlay<BakeryBakeBreadView>(bakeBreadViewPrefab);
            if (bakeBreadView == null)
            {
                return;
            }
            bakeBreadView.Open();
            bakeBreadView.Initialize(context);
        }
    }
}
