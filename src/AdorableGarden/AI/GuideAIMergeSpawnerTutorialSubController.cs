/*
 * Teaches the player to merge two generator items in the merge event overlay. The trigger checks
 * that merge is unlocked, the event is active, the guide is not completed and the merge overlay is
 * in front. It also requires FindEligibleSpawners to find two board items of the same upgradable
 * generator template. ExecuteGuide repeats that search, locks input and shows a speech line. It
 * then passes the two items' coordinates to GuideAIMergeIntroTutorialSubController.DragToMerge,
 * shows a second line and unlocks. OnDone marks the guide completed.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Miraren.AdorableGarden.AI
{
	public class GuideAIMergeSpawnerTutorialSubController : TutorialGuideAISubController
	{
		public const string TUTORIAL_ID = "MergeSpawnerTutorial";

		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		/// <summary>
		/// Scratch counts of generator templates seen on the board, cleared at the start of each
		/// FindEligibleSpawners call.
		/// </summary>
		Dictionary<string, int> genItemIdCount = new();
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
			if (frontOverlay is not UIMergeEventView)
			{
				return false;
			}

			FindEligibleSpawners(houseContext.Game, out uint item1, out uint item2);
			// A uuid of zero is the not-found value from FindEligibleSpawners.
			if (item1 <= 0 || item2 <= 0)
				return false;

			return true;
		}

		/// <summary>
		/// Makes two passes over the board. The first counts generator items whose index in their
		/// series is below the last, stopping at the first template seen twice. The second takes
		/// the uuids of the first two board items with that template. For example, with board items
		/// genA (index 0 of a three-item series), genB, genA, genA's count reaches 2 on the third
		/// item, and the second pass returns the two genA uuids. Both outputs stay 0 when no
		/// template reaches two.
		/// </summary>
		public void FindEligibleSpawners(BaseGame game, out uint itemId1, out uint itemId2)
		{
			IEnumerable< MergeItem> mergeItems = game.mergeEventManager.board.GetAll();
			itemId1 = 0;
			itemId2 = 0;

			genItemIdCount.Clear();
			string templateId = null;
			foreach (var ele in mergeItems)
			{
				if (ele == null)
					continue;
				var item = MBItemTemplate.GetById(ele.templateId);
				if(item is MBGenItemTemplate)
				{
					var items = MBItemSeriesTemplate.GetById(item.mbSeriesId);
					int curIndex = items.GetItemIndex(item.templateId);
					// Generators at the last index of their series are not counted.
					if(curIndex < items.mbItemIds.Length-1)
					{
						if(!genItemIdCount.ContainsKey(item.templateId))
						{
							genItemIdCount.Add(item.templateId,0);
						}
						genItemIdCount[item.templateId]++;
						if(genItemIdCount[item.templateId] >= 2)
						{
							templateId = item.templateId;
							break;
						}
					}
				}
			}
			if (string.IsNullOrEmpty(templateId))
				return;

			foreach (var ele in mergeItems)
			{
				if (ele == null)
					continue;
				if (ele.templateId == templateId)
				{
					if (itemId1 <= 0)
					{
						itemId1 = ele.uuid;
					}
					else
					{
						itemId2 = ele.uuid;
						break;
					}
				}
			}
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			var tutorialView = MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
			var houseView = houseContext.View.GetSubView<HouseSubView>();
			var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
			var frontOverlay = overlaySubView.GetFrontOverlay();
			if (frontOverlay is not UIMergeEventView)
			{
				yield break;
			}

			// The search is repeated because the board may have changed since the trigger check.
			FindEligibleSpawners(houseContext.Game, out uint item1, out uint item2);
			if (item1 <= 0 || item2 <= 0)
				yield break;

			var item1Pos = houseContext.Game.mergeEventManager.board.GetItemCoordinate(item1);
			var item2Pos = houseContext.Game.mergeEventManager.board.GetItemCoordinate(item2);
			// The item at the first spawner's coordinate supplies the template id that DragToMerge
			// receives.
			MergeItem item = houseContext.Game.mergeEventManager.board.GetBoardItem(item1Pos.x, item1Pos.y);

			tutorialView.StartInputLock();
			yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence()
				.Msg("AvatarPartnerUnitTemplate", Miraren.UI.UISpeechDialog.Position.UnderRight,
					I2.Loc.ScriptLocalization.Guide_MergeSpawners.A_MergeSpawners)
				);
			var mergeView = overlaySubView.GetFrontOverlay() as UIMergeEventView;
			yield return GuideAIMergeIntroTutorialSubController.DragToMerge(houseContext, mergeView, tutorialView, item.templateId, item1Pos, item2Pos);
			yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence()
				.Msg("AvatarYouUnitTemplate", Miraren.UI.UISpeechDialog.Position.UpperLeft,
					I2.Loc.ScriptLocalization.Guide_MergeSpawners.B_Upgraded)
				);
			tutorialView.EndInputLock();
		}

		public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			gardenContext.Game.guideManager.SetGuideCompleted(TUTORIAL_ID);
		}
	}
}
