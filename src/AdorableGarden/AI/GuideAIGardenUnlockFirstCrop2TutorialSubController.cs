/*
 * Repeats the first-crop unlock guide under its own id for a player who has completed exactly one
 * garden, is back on a level-zero garden and still has the template's first crop floor locked. It
 * supplies its own IsTrigger check. The hand, the wait for the unlock view and the floor-based
 * completion in OnDone are inherited and record completion through GetGuideId.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
	public class GuideAIGardenUnlockFirstCrop2TutorialSubController : GuideAIGardenUnlockFirstCropTutorialSubController
	{
		/// <summary>
		/// Hides the base constant, so the base class's GetGuideId would still return the base id;
		/// the override below makes inherited code use this one.
		/// </summary>
		public new const string TUTORIAL_ID = "GardenFirstCrop2";

		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
			       && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId())
			       && gardenContext.Game.gardenLvl == 0
			       // first time
			       && gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CommonGardenCompleteCount) == 1
			       // not unlock yet
			       && !gardenContext.Game.IsFloorUnlocked(
				       GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId).cropFloorDefs[0].defId)
			       // wait garden to display
			       && gardenContext.View.IsViewDisplayed
			       // no overlay is opened
			       && MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0;
		}
	}
}
