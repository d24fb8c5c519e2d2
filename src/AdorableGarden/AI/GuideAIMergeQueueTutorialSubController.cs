/*
 * Shows the merge queue tutorial inside the merge event overlay. The trigger requires that merge
 * is unlocked, the event definition is active, the guide is not yet completed, the merge event
 * overlay is in front, at least one item is queued and the board has a vacant cell. ExecuteGuide
 * locks input, plays two speech lines, scrolls the order list to its start and points a hand at
 * the queue button, then unlocks. OnDone marks the guide completed.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class GuideAIMergeQueueTutorialSubController : TutorialGuideAISubController
	{
		public const string TUTORIAL_ID = "MergePopQueueTutorial";

		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			if (!houseContext.Game.IsMergeUnlocked())
			{
				return false;
			}

			var eventDef = MergeEventDef.GetById(houseContext.Game.mergeEventManager.eventId);
			if (eventDef == null || !eventDef.IsActive())
			{
				return false;
			}

			if (gardenContext.Game.guideManager.completedGuideIds.Contains(TUTORIAL_ID))
			{
				return false;
			}

			var frontOverlay = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetFrontOverlay();
			if (!(frontOverlay is UIMergeEventView))
			{
				return false;
			}

			if (gardenContext.Game.mergeEventManager.queuedItems.Count <= 0)
			{
				return false;
			}

			// Searches from the origin cell. A negative coordinate is read as no vacant cell,
			// leaving nowhere for a queued item to go.
			var pos = gardenContext.Game.mergeEventManager.board.FindClosestVacantLoc( gardenContext.Game, new Vector2Int(0, 0));
			if (pos.x < 0 || pos.y < 0)
				return false; 

			return true;
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			var tutorialView = MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
			var houseView = houseContext.View.GetSubView<HouseSubView>();
			var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
			var frontOverlay = overlaySubView.GetFrontOverlay();
			// The overlay is checked again because it may have changed between the trigger check
			// and the start of the coroutine.
			if (frontOverlay is not UIMergeEventView)
			{
				yield break;
			}

			tutorialView.StartInputLock();
			yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence()
				.Msg( "AvatarPartnerUnitTemplate", Miraren.UI.UISpeechDialog.Position.UnderRight, I2.Loc.ScriptLocalization.Guide_MergePopQueue.A_PopRewards)
				.Msg("AvatarYouUnitTemplate", Miraren.UI.UISpeechDialog.Position.UpperLeft, I2.Loc.ScriptLocalization.Guide_MergePopQueue.B_SpawnIt)
				);

			var mergeView = overlaySubView.GetFrontOverlay() as UIMergeEventView;
			// Zero is the left end of a horizontal ScrollRect, so the order list starts from its
			// beginning.
			mergeView.orderScroller.scrollRect.horizontalNormalizedPosition = 0.0f;
			var isClicked = false;
			yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
				() => mergeView.queueButton.button,
				new TutorialViewExt.Placement(new Vector2(0, 0), 0.0f),
				null,
				()=> 
				{
					if (overlaySubView.GetFrontOverlay() is not UIMergeEventView)
					{
						return true;
					}
					if (!mergeView.queueButton.isActiveAndEnabled)
						return true;
					return false;
				},
				(success) => isClicked = success);
			tutorialView.EndInputLock();
		}

		public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			// Marked completed whether or not the tap happened.
			gardenContext.Game.guideManager.SetGuideCompleted(TUTORIAL_ID);
		}
	}
}
