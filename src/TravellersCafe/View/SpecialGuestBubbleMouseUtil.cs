/*
 * Creates and opens the bubble mini-game's confirm dialog, game overlay and collect-rewards dialog
 * from prefabs in one asset bundle folder, and hands back each instance so the caller can keep
 * working with it. The collect dialog is built on the shared watch-ads dialog and is set up with
 * the final bubble size, the reward and a result text chosen by tier.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestBubbleMouseUtil
    {
        public static SpecialGuestConfirmDialog OpenConfirmDialog(
            System.Action acceptedCallback, System.Action rejectedCallback)
        {
            // The shared helper only creates the dialog and assigns its callbacks, so this method
            // has to open it.
            SpecialGuestConfirmDialog confirmDialog = SpecialGuestViewUtil.InstantiateConfirmDialog(
                new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "units/specialguests/bubblemouse/prefabs", "BubbleMouseConfirmDialog" }),
                acceptedCallback,
                rejectedCallback);
            confirmDialog.Open();

            return confirmDialog;
        }

        public static SpecialGuestBubbleMouseOverlay OpenGameOverlay(
            CoreGame game, CoreGameView gameView, UnitStateBubbleMouseGame unitState)
        {
            var gameOverlayPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "units/specialguests/bubblemouse/prefabs", "BubbleMouseGameOverlay" });

            SpecialGuestBubbleMouseOverlay bubbleMouseOverlay = 
                MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<SpecialGuestBubbleMouseOverlay>(gameOverlayPrefab, null, true, null);
            // The overlay is initialized with the game state before Open, so its bar and slider
            // exist when it first shows.
            bubbleMouseOverlay.Initialize(game, gameView, unitState);
            bubbleMouseOverlay.Open();

            return bubbleMouseOverlay;
        }

        public static SpecialGuestBubbleMouseCollectRewardsDialog OpenCollectRewardsDialog(
            CoreGame game, CoreGameView gameView,
            LootData.Chest reward, float bubbleSize, int resultTier,
            System.Action watchAdsCallback, System.Action noAdsCallback)
        {
            var collectRewardsDialogPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "units/specialguests/bubblemouse/prefabs", "BubbleMouseCollectRewardsDialog" });

            // The instance is cast to the collect-rewards subtype, whose bubbleTrans, uiReward and
            // descText fields are filled in below.
            SpecialGuestBubbleMouseCollectRewardsDialog collectRewardsDialog =
                (SpecialGuestViewUtil.InstantiateWatchAdsDialog(game, gameView, collectRewardsDialogPrefab)
                as SpecialGuestBubbleMouseCollectRewardsDialog);

            // The dialog bubble gets the size that the caller passes in, as a uniform scale on all
            // three axes.
            collectRewardsDialog.bubbleTrans.localScale = new Vector3(bubbleSize, bubbleSize, bubbleSize);
            collectRewardsDialog.uiReward.Initialize(game, gameView, reward, null);

            // Tiers of 1 or less share Result1, and tiers above 3 share Result4. For example, tier
            // 0 shows Result1 and tier 6 shows Result4.
            if (resultTier <= 1)
            {
                collectRewardsDialog.descText.SetText(I2.Loc.ScriptLocalization.SpecialGuest_BubbleMouse.Result1);
            }
            else if (resultTier == 2)
            {
                collectRewardsDialog.descText.SetText(I2.Loc.ScriptLocalization.SpecialGuest_BubbleMouse.Result2);
            }
            else if (resultTier == 3)
            {
                collectRewardsDialog.descText.SetText(I2.Loc.ScriptLocalization.SpecialGuest_BubbleMouse.Result3);
            }
            else
            {
                collectRewardsDialog.descText.SetText(I2.Loc.ScriptLocalization.SpecialGuest_BubbleMouse.Result4);
            }

            // Accepting the dialog runs the watch-ads callback, and rejecting it runs the no-ads
            // callback.
            collectRewardsDialog.AcceptedCallback = watchAdsCallback;
            collectRewardsDialog.RejectedCallback = noAdsCallback;
            collectRewardsDialog.Open();

            return collectRewardsDialog;
        }
    }
}
