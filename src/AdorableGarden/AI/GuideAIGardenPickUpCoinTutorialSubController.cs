/*
 * Guides a first-time player on a level-zero garden to tap the MamaBearItemBox once it holds
 * items. The trigger also requires that no guide is running, that this guide is not yet completed,
 * that the garden is shown and that no overlay is open. ExecuteGuide waits until an item has
 * settled in the box before it shows the tapping hand. The hand's done callback stores the outcome
 * in isSuccess, and OnDone reads that flag to decide whether to complete this guide and the
 * follow-on coin-drop guide.
 */
using System.Collections;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	///     Show tutorial hand and ask player to pick up coins at Garden Mission (Obelisk)
	/// </summary>
	public class GuideAIGardenPickUpCoinTutorialSubController : TutorialGuideAISubController
	{
		public const string TUTORIAL_ID = "GardenPickUpCoin";
		
		/// <summary>
		/// Written only by the tapping hand's done callback and read by OnDone; nothing here resets
		/// it to false.
		/// </summary>
		private bool isSuccess;
		
		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
			       && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId())
			       && gardenContext.Game.gardenLvl == 0
			       && gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CommonGardenCompleteCount) == 0
			       // one time bear coin
			       && gardenContext.Game.floorManager.GetFloor("LoungeFloorDef").itemBoxManager
					   .GetOrAddItemBox("MamaBearItemBox").numItems > 0
			       // wait garden to display
			       && gardenContext.View.IsViewDisplayed
			       // no overlay is opened
			       && MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0
				;
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			var itemBox = gardenContext.Game.floorManager.GetFloor("LoungeFloorDef")
				.itemBoxManager.GetOrAddItemBox("MamaBearItemBox");
			var gardenItemView = gardenContext.View.GetSubView<ItemsSubView>();
			var itemBoxView = gardenItemView.GetItemBoxView(itemBox.itemBoxId) as ItemBoxMultiView;
			
			// wait item dispensed, and item is not moving
			while (itemBox.numItems <= 0 || (itemBoxView.IsItemDropping))
			{
				yield return null;
			}

			var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
			yield return tutorialView.ShowTappingHand(gardenContext.game,
				gardenContext.View,
				() => itemBoxView.UiItemBoxView.button,
				isInterrupt: () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
				doneCallback: (success) =>
				{
					this.isSuccess = success;
				});
		}

		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			// Only a successful tap completes the guide; otherwise it stays out of
			// completedGuideIds, so it can trigger again when its conditions next hold.
			if (isSuccess)
			{
				coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
				
				SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
				
				// skip next tutorial step, since we already explain it
				coreContext.Game.guideManager.SetGuideCompleted("GardenDropFirstCoins");
			}
		}
	}
}
