/*
 * Reveals the ad boost HUD button on a first, level-zero garden once the template's first crop
 * floor reaches level 17. The trigger also needs no guide running, this guide not completed, the
 * garden shown and no overlay open. ExecuteGuide only activates the button, and OnDone always
 * marks the guide complete.
 */
using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	///     Show the ad boost button once the first crop floor is upgraded enough
	/// </summary>
	public class GuideAIGardenWatchAdBoostTutorialSubController : GuideAISubController
	{
		public const string TUTORIAL_ID = "GardenWatchAdBoost";

		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		/// <summary>
		/// Counts as done more broadly than the trigger does: the guide flag, any ad boost already
		/// watched, or any garden completed each suffice on its own.
		/// </summary>
		public static bool IsCompleted(GardenGame game)
		{
			return game.guideManager.completedGuideIds.Contains(TUTORIAL_ID) ||
			       game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CommonWatchAdForBoostCount) > 0 ||
			       game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CommonGardenCompleteCount) > 0;
		}
		
		public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
		    HouseLogicContext houseContext)
		{
			var game = gardenContext.Game;
			// If the crop floor is missing, the null-conditional gives a null level, and null >=
			// 17 is false, so the trigger fails instead of throwing.
			return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
			       && !game.guideManager.completedGuideIds.Contains(GetGuideId())
			       && game.gardenLvl == 0
			       && game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CommonGardenCompleteCount) == 0
			       // first crop floor reached level 17
			       && game.floorManager.GetFloor(
				           Template.GardenTemplate.GetGardenTemplateById(game.gardenTemplateId)
					           .cropFloorDefs[0].defId)?.lvl >= 17
			       // wait garden to display
			       && gardenContext.View.IsViewDisplayed
			       // no overlay is opened
			       && MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0
				;
		}

		private int state = -1;

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			gardenContext.View.GetSubView<HeadsUpDisplaySubView>().GetButton<AdBoostHudButton>().gameObject.SetActive(true);
			yield break;
		}

		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
		}
	}
}
