/*
 * Initializes the scroller of one gear-slot tab and defers its refreshes. Refresh on a hidden
 * widget only sets IsNeedRefresh, and OnDisplay runs the pending refresh when the tab is shown, so
 * hidden tabs do not rebuild on every change.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitSlotWidgetExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, OutfitSlotWidget slotWidget, GearSlot outfitSlot)
        {
            slotWidget.scroller.Initialize(game, gameView, outfitSlot, true);
            slotWidget.IsInitialized = true;
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, OutfitSlotWidget slotWidget)
        {
            if (slotWidget.IsDisplayed == false)
            {
                slotWidget.IsNeedRefresh = true;
                return;
            }
            slotWidget.scroller?.Refresh();
            slotWidget.IsNeedRefresh = false;
        }

        public static void OnDisplay(BaseGame game, BaseGameView gameView, OutfitSlotWidget slotWidget)
        {
            if (slotWidget.IsNeedRefresh)
            {
                Refresh(game, gameView, slotWidget);
                slotWidget.IsNeedRefresh = false;
            }
        }
    }
}
