using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	///     Tutorial ID: GardenPrestige
	///     At the Strata Upgrade Tower
	///     Show hand to tap Ascend button to access prestige menu
	/// </summary>
	public class GuideAIGardenPrestigeTutorialSubController : GuideAISubController
	{
		public const string TUTORIAL_ID = "GardenPrestige";

		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		/// <summary>
		/// Fires only on the first garden run (level 0, no gardens completed) once prestige is
		/// possible.
		/// </summary>
		public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
			       && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId())
			       && gardenContext.Game.gardenLvl == 0
			       // first time
			       && gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CommonGardenCompleteCount) == 0
			       // can prestige now
			       && gardenContext.Game.IsCanPrestige()
			       // wait garden to display
			       && gardenContext.View.IsViewDisplayed
			       // no overlay is opened
			       && MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0
				;
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			// The hand targets the garden prestige HUD button.
			var button = gardenContext.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GardenPrestigeHudButton>();
			var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
			// The hand is placed at an offset of (90, -30) from the button, with 0 as the second
			// placement value.
			yield return tutorialView.ShowTappingHand(gardenContext.game,
				gardenContext.View,
				() => button.button,
				new TutorialViewExt.Placement(new Vector2(90f, -30f), 0f),
				isInterrupt: () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen());
		}

		/// <summary>
		/// Nothing is recorded as completed here, so the guide can trigger again whenever its
		/// conditions still hold.
		/// </summary>
		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
		}
	}
}
