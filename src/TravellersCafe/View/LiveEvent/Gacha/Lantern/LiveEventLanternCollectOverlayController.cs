/*
 * Drives the lantern collect overlay, which offers to multiply a collected reward for a cost.
 * OnInitialize stores the cost and the two callbacks on the overlay and fills in its display. When
 * the cost is premium currency, the accept click asks for confirmation first. Accept and reject
 * each invoke at most their own callback, clear both callbacks and close the overlay.
 */
namespace Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern
{
    using Miraren.TravellersCafe.Core;
    using Miraren.TravellersCafe.View;
    using Miraren.UI.MetaUI;

    public static class LiveEventLanternCollectOverlayController
    {
        public static void OnInitialize(
            CoreGame game, CoreGameView gameView, LiveEventLanternCollectOverlay overlay, SkyAssetPrefab lanternPrefab, LootData.Chest reward, int rewardMultiplier, LootData.Chest cost, System.Action acceptedCallback, System.Action rejectedCallback)
        {
            overlay.Game = game;
            overlay.GameView = gameView;
            overlay.Cost = cost;
            overlay.AcceptedCallback = acceptedCallback;
            overlay.RejectedCallback = rejectedCallback;

            overlay.uiCost.Initialize(game, gameView, cost);
            // The count shown is the base reward's dropCount rounded to a whole number, not
            // multiplied.
            overlay.collectedCountText.SetValue(reward.dropCount.RoundToLong());
            overlay.anchorLantern.SetPrefab(lanternPrefab);
            overlay.anchorLantern.AddChild();
            overlay.acceptButton.buttonText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Common.MultiplyRewards, rewardMultiplier));
        }

        public static void OnAcceptButtonClick(CoreGame game, CoreGameView gameView, LiveEventLanternCollectOverlay overlay)
        {
            // With premium currency, the accepted callback runs only if the player confirms in the
            // popup. Cancelling leaves the overlay open with its callbacks intact.
            if (overlay.Cost.specType == SpecType.PREMIUM_CURRENCY)
            {
                // show confirm dialog since this costs real money
                LootData.Chest cost = overlay.Cost;
                MonoBehaviourSingleton<PopupMessageManager>.instance.PopupMessage(
                    (StringParamLoc)overlay.acceptButton.buttonText.text,
                    I2.Loc.ScriptLocalization.Common.AreYouSure,
                    null,
                    null,
                    true,
                    I2.Loc.ScriptLocalization.Word.Cancel,
                    cost,
                    () =>
                    {
                        overlay.AcceptedCallback?.Invoke();
                        // Both callbacks are cleared after use, so this overlay cannot invoke
                        // either one again.
                        overlay.AcceptedCallback = null;
                        overlay.RejectedCallback = null;
                        overlay.Close();
                    });
            }
            else
            {
                overlay.AcceptedCallback?.Invoke();
                overlay.AcceptedCallback = null;
                overlay.RejectedCallback = null;
                overlay.Close();
            }
        }

        public static void OnRejectButtonClick(CoreGame game, CoreGameView gameView, LiveEventLanternCollectOverlay overlay)
        {
            // Rejecting clears the accepted callback too, so a closed overlay fires neither.
            overlay.RejectedCallback?.Invoke();
            overlay.AcceptedCallback = null;
            overlay.RejectedCallback = null;
            overlay.Close();
        }
    }
}
