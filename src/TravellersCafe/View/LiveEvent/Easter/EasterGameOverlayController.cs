/*
 * Builds, wires and opens the Easter mini-game reward dialog, then returns it to the caller. It
 * creates a watch-ads dialog from an asset-bundle prefab, shows the given reward chest in it and
 * sets a localized description.
 */
using Miraren.TravellersCafe.View;
using System;
using I2.Loc;

namespace Miraren.TravellersCafe.View.LiveEvent.Easter
{
	public static class EasterGameOverlayController
	{

        public static SpecialGuestWatchAdsDialog OpenCollectRewardsDialog(Core.CoreGame game, CoreGameView gameView, LootData.Chest reward, Action watchAdsCallback, Action noAdsCallback)
        {

            var dialog = SpecialGuestViewUtil.InstantiateWatchAdsDialog(game, gameView, new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "liveevent/staticstore/easter/prefabs", "EasterGameCollectRewardsDialog" }));
            dialog.GetComponent<UI.MetaUI.UIChest>().Initialize(game, gameView, reward, null);
            dialog.descText.SetText(ScriptLocalization.LiveEvent_Easter_MiniGame.RewardDesc, true);
            // Accepting the dialog runs the watch-ads action and rejecting it runs the no-ads
            // action, so the caller decides what each choice grants.
            dialog.AcceptedCallback = watchAdsCallback;
            dialog.RejectedCallback = noAdsCallback;
            dialog.Open();

            return dialog;
        }
	}
}
