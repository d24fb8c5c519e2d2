/*
 * Guides a first-time player on a level-zero garden to tap the template's first crop floor and
 * unlock it. The trigger requires no guide running, this guide not completed, no garden finished
 * yet, that floor still locked, the garden shown and no overlay open. ExecuteGuide shows the hand
 * over the floor's selectable object, then polls each frame until the unlock flow has played out.
 * OnDone marks the guide complete only if the floor is actually unlocked, however the player got
 * there.
 */
using System.Collections;
using Miraren.Analytics;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	///     Show tutorial hand and ask player to tap the first crop floor and unlock it
	/// </summary>
	public class GuideAIGardenUnlockFirstCropTutorialSubController : TutorialGuideAISubController
	{
		public const string TUTORIAL_ID = "GardenFirstCrop";
		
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
			       // first time
			       && gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CommonGardenCompleteCount) == 0
			       // not unlock yet
			       && !gardenContext.Game.IsFloorUnlocked(
				       GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId)
					       .cropFloorDefs[0].defId)
			       // wait garden to display
			       && gardenContext.View.IsViewDisplayed
			       // no overlay is opened
			       && MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() == 0;
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			var floorId = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId)
				.cropFloorDefs[0].defId;
			var floorButton = gardenContext.View.GetSubView<GardenSubView>().GardenView
				.GetFloorView(floorId).selectableObj;
			var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
			yield return tutorialView.ShowTappingHand(gardenContext.game,
				gardenContext.View,
				() => floorButton,
				new TutorialViewExt.Placement(new Vector2(40f, -75f), 0f),
				isInterrupt: () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
				doneCallback: (success) => { });
			
			// wait for unlock view to close before proceed
			var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
			// Records that a FloorUnlockView has been at the front, so that its closing can be
			// told apart from no overlay having opened yet.
			var isUnlockViewOpened = false;
			// The loop also ends as soon as the garden view stops being displayed.
			while (gardenContext.view.IsViewDisplayed)
			{
				if (ViewUIUtil.IsHaveOverlayOpen())
				{
					if (overlaySubView.GetFrontOverlay() is FloorUnlockView)
					{
						isUnlockViewOpened = true;
					}
					else
					{
						// Some other overlay is in front, so the guide stops instead of waiting
						// behind it.
						break;
					}
				}
				else if (isUnlockViewOpened)
				{
					// The unlock view was open and has now closed.
					break;
				}

				// floor already unlocked
				if (gardenContext.Game.IsFloorUnlocked(floorId))
				{
					break;
				}
				
				yield return null;
			}
		}

		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			var floorId = GardenTemplate.GetGardenTemplateById(coreContext.Game.gardenTemplateId)
				.cropFloorDefs[0].defId;
			// Completion is judged from the floor state rather than from the tap, so an
			// interrupted hand leaves the guide open for another attempt.
			if (coreContext.Game.IsFloorUnlocked(floorId))
			{
				coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
				SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
			}
		}
	}
}
