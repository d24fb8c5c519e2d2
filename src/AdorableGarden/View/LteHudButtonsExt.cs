/*
 * Rebuilds the live-event HUD buttons. OnInitialize reads two player stats and calls UpdateUI only
 * once the player has made some progress. UpdateUI returns early unless the config check passes.
 * It then returns every pooled button, clears the id-to-button map and adds at most one button,
 * for the active event.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View
{
    public static class LteHudButtonsExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, LteHudButtons hudButtons)
        {
            var seedCraftedCount = game.playerStatsManager.GetPlayerStat(PlayerStat.SeedCraftedCount, 0);
            var visitCount = game.playerStatsManager.GetPlayerStat(PlayerStat.VisitCount, 0);

            // A missing stat reads as 0. For example, 0 seeds crafted and 3 visits pass, while 0
            // seeds and 2 visits show nothing.
            if (seedCraftedCount > 0 || visitCount > 2)
            {
                UpdateUI(game, gameView, hudButtons);
            }
        }

        private static void UpdateUI(BaseGame game, BaseGameView gameView, LteHudButtons hudButtons)
        {
            if (!ConfigUtilExt.IsGear_Outfit())
            {
                return;
            }

            var activeLiveEvent = LiveEventDef.GetActive();
            var controller = LiveEventController.GetActiveLiveEventController();
            
            // The pool is released and the map cleared together, so the map never holds a button
            // that went back to the pool. It also means the Add below meets no id left from an
            // earlier run.
            hudButtons.buttonPool.ReleaseAll();
            hudButtons.EventIdToButtons.Clear();
            
            var count = 0;
            // Only the controller is checked here, and activeLiveEvent is used as non-null
            // whenever a controller exists.
            if (controller != null)
            {
                var button = hudButtons.buttonPool.Get<LteHudButton>();
                button.Initialize(game, gameView, activeLiveEvent.id);
                hudButtons.EventIdToButtons.Add(activeLiveEvent.id, button);
                count += 1;
            }
        }
    }
}
