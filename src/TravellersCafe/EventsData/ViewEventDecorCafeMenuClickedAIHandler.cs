/*
 * Opens the cafe menu overlay when a menu decor is clicked. It reads the "menuOverlayPrefab" asset
 * from the clicked decor slot's data, creates a CafeMenuView overlay from it, initializes that
 * overlay with the context's game and view, and opens it. If the asset is missing, it logs a
 * warning and stops.
 */
using UnityEngine;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorCafeMenuClickedAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            // The direct cast throws if the event is not a decor-click event.
            DecorSlot decoreSlot = ((ViewEventDecorClickedData) eventData).decorSlot;
            var menuSlot = decoreSlot.GetDecorSlotData().GetSkyAssetPrefabById("menuOverlayPrefab");
            if (menuSlot == null)
            {
                SkyDebug.LogWarning("[ViewEventDecorCafeMenuClickedAIHandler].Execute: Menu slot or overlay prefab is null");
                return;
            }
                

            var overlay = UIOverlayController.instance.CreateOverlay<CafeMenuView>(menuSlot);
            // The overlay is given the game and view before Open, so it has both when it opens.
            overlay.Initialize(context.game, context.view);
            overlay.Open();
        }
    }
}
