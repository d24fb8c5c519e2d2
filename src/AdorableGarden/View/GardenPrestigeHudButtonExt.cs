/*
 * Opens the garden prestige overlay from a HUD button: it creates the view from the button's
 * prefab, initializes it with the game and view cast to their garden types, then opens it.
 * Initialization has nothing to set up.
 */
using Miraren.AdorableGarden.Model;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class GardenPrestigeHudButtonExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, GardenPrestigeHudButton hudButton)
        {

        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, GardenPrestigeHudButton hudButton)
        {
            // Create prestige view
            OverlaySubView overlaySubview = MetaManager.instance.view.GetSubView<OverlaySubView>();
            GardenPrestigeView prestigeView = overlaySubview.Create<GardenPrestigeView>(hudButton.viewPrefab);
            prestigeView.Initialize(game as GardenGame, gameView as GardenGameView);
            overlaySubview.Open(prestigeView);
        }
    }
}
