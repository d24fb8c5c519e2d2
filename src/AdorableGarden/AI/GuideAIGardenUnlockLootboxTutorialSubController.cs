/*
 * Guides a player who holds at least one lootbox key toward the lootbox HUD button. The trigger
 * sums five key resources and also requires no guide running, this guide not completed, the garden
 * shown and no overlay open. ExecuteGuide plays a two-speaker dialog once per instance, shows the
 * tapping hand, then waits while an overlay stays open over the displayed garden. OnDone completes
 * the guide only after any lootbox has been opened, so until then it can trigger again while keys
 * remain.
 */
using System.Collections;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	///     Show talk of 2 avatars as well as tutorial hand while player has ANY lootbox key
	/// </summary>
	public class GuideAIGardenUnlockLootboxTutorialSubController : TutorialGuideAISubController
	{
		public const string TUTORIAL_ID = "GardenUnlockLootbox";

		/// <summary>
		/// Set once the dialog has finished, so a later run of this same instance skips straight to
		/// the hand.
		/// </summary>
		private bool isSpoke;
		
		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		/// <summary>
		///     Count all lootbox keys this player has
		/// </summary>
		private IdleNum CountLootboxKeys(GardenGame game)
		{
			// Adds the IdleNum amounts; for example, one key of a single kind and none of the
			// others gives 1, which passes the greater-than-zero check in the trigger.
			return 
				game.metaResourceManager.Get(SpecType.LootboxKey0) +
				game.metaResourceManager.Get(SpecType.LootboxKey1) +
				game.metaResourceManager.Get(SpecType.LootboxKey2) +
				game.metaResourceManager.Get(SpecType.LootboxKey10) +
				game.metaResourceManager.Get(SpecType.LootboxKey11);
		}

		public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
			       && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId())
				   && CountLootboxKeys(gardenContext.Game) > IdleNum.zero
			       // wait garden to display
			       && gardenContext.View.IsViewDisplayed
			       // no overlay is opened
			       && MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0
				;
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			var gardenHudView = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
			var lootboxHudButton = gardenHudView.GetButton<LootBoxHudButton>();
			var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;

			// show talking of 2 avatars
			if (!isSpoke)
			{
				// The dialog is shown with the yard context's game and view, while the hand uses
				// the garden's.
				yield return
					tutorialView.ShowSpeechDialog(
						yardContext.Game,
						yardContext.View,
						new DialogSequence(
							new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, "Guide/OpenLootbox/A_BearGift"),
							new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, "Guide/OpenLootbox/B_Presents")),
						true
					);
				isSpoke = true;
			}
			
			// show tutorial hand
			yield return tutorialView.ShowTappingHand(gardenContext.game,
				gardenContext.View,
				() => lootboxHudButton.button,
				new TutorialViewExt.Placement(new Vector2(45, -30f), 15f), 
				isInterrupt: () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen());
			
			// wait for completion
			while (gardenContext.View.IsViewDisplayed && ViewUIUtil.IsHaveOverlayOpen())
			{
				yield return null;
			}
		}

		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			// open any lootbox, end the tutorial
			if (coreContext.Game.lootboxManager.GetTotalBoxesOpened() > 0)
			{
				coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
			}
		}
	}
}
