/*
 * Opens the summer mini-game reward dialog from a fixed resource prefab. It shows the reward chest
 * and the localized description. Accept is wired to the watch-ads callback and reject to the
 * no-ads callback before the dialog opens. The dialog is returned to the caller.
 */
using System;
using I2.Loc;
using LootData;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Summer
{
	public static class SummerGameOverlayController
	{
		public static SpecialGuestWatchAdsDialog OpenCollectRewardsDialog(CoreGame game, CoreGameView gameView, Chest reward,
			Action watchAdsCallback, Action noAdsCallback)
		{
			SpecialGuestWatchAdsDialog dialog = SpecialGuestViewUtil.InstantiateWatchAdsDialog(game, gameView,
				new SkyAssetPrefab(AssetLoadType.ResourceLoad, "liveevent/staticstore/summer/prefabs", "SummerGameCollectRewardsDialog"));

			dialog.GetComponent<UIChest>().Initialize(game, gameView, reward);
			dialog.descText.SetText(ScriptLocalization.LiveEvent_Summer_MiniGame.RewardDesc);
			
			// Both callbacks are set before Open so they are in place once the dialog is shown.
			dialog.AcceptedCallback = watchAdsCallback;
			dialog.RejectedCallback = noAdsCallback;

			dialog.Open();

			return dialog;
		}
	}
}
