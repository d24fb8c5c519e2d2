/*
 * Runs the scripted house introduction tutorial as a coroutine. IsTriggerWhenEnabled allows it
 * only in house mode, when no other guide is active, and when neither the "IntroCutScene" guide
 * nor this guide is completed and IsMay2025_Story is false. ExecuteGuide locks input and moves to
 * the house view. It plays dialogs, tops up house ideas, waits for the player to pick a request
 * house, then walks them through buying up to two decors chosen by GetDecorsToUnlock before
 * pointing at the garden button. OnDone records completion, which keeps the trigger from firing
 * again.
 */
using System.Collections;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.EventsData;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;
using Config = Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI
{
	public class GuideAIHouseIntroTutorialSubController : TutorialGuideAISubController
	{
		public const string TUTORIAL_ID = "HouseIntroTutorial";
		public override string GetGuideId() => TUTORIAL_ID;

		public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			// Either condition rules the tutorial out before any other check runs.
			if (Config.ConfigUtilExt.IsMay2025_Story() || gardenContext.Game.guideManager.completedGuideIds.Contains("IntroCutScene"))
				return false;

			// A non-empty current guide id means another guide is running, so this one waits.
			if (!string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId))
				return false;

			return Config.ConfigUtilExt.GetIsHouse() && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId());
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
			tutorialView.StartInputLock();

			SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 1, "Start");
			SkyAnalyticsSubManager.LogTutorialCompleted("TutorialStart");

			// The switch is requested only when the house view is not already shown; the loop
			// below then polls once per frame until it is.
			if (!houseContext.View.IsViewDisplayed)
				gardenContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.House));

			while (!houseContext.View.IsViewDisplayed)
			{
				yield return null;
			}

			// Any non-own house category is replaced by own house 0, and the next loop waits while
			// the displayed type still equals HouseType.Request.
			if (houseContext.View.GetHouseType().category != HouseCategory.OWN)
				houseContext.View.SetDisplayHouseType(HouseType.Ours(0));

			while (houseContext.View.GetHouseType() == HouseType.Request)
			{
				yield return null;
			}

			yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, "Guide/HouseIntro/A_Welcome"),
																													  new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, "Guide/HouseIntro/B_Basic"),
																													  new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, "Guide/HouseIntro/C_PickDesign")));

			SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 2, "DialogEnd1");

			// Only players holding fewer than 30 house ideas get the tutorial grant; anyone at 30
			// or more is left unchanged.
			if (houseContext.Game.GetResourceCount(SpecType.HOUSE_IDEA)<30)
				houseContext.Game.ModifyResourceCount(SpecType.HOUSE_IDEA, new Numeric.IdleNum(30), AnalyticsSource.Tutorial);

			var hudSubView = houseContext.View.GetSubView<HeadsUpDisplaySubView>();
			var ownButton = hudSubView.GetButton<HouseSwitchHudButton>();
			// The tapping hand targets the first house button whose category is REQUEST.
			var targetButton = ownButton.houseButtons.FirstOrDefault(hBtn=>hBtn.category==HouseCategory.REQUEST);

			yield return tutorialView.ShowTappingHand(houseContext.Game, 
													  houseContext.View, 
													  ()=>targetButton.button, 
													  new TutorialViewExt.Placement(new Vector2(0f, 60f), 120f));

			SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 3, "SwitchedToRequest");
			// The HUD is hidden under this guide's id during the next dialog and shown again once
			// a request house exists.
			houseContext.View.SetHeadsUpDisplay(GetGuideId(), false);

			yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, "Guide/HouseIntro/D_WhichRoom")));
			yield return new WaitForSeconds(0.33f);

			SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 4, "DialogEnd2");

			// Input is unlocked so the player can choose a request house; the loop below polls
			// until the house manager returns one.
			tutorialView.EndInputLock();

			while (houseContext.Game.houseManager.GetHouse(HouseType.Request)==null)
				yield return null;

			SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 5, "RequestChoosen");

			houseContext.View.SetHeadsUpDisplay(GetGuideId(), true);

			// Input is locked again for the scripted decor purchases.
			tutorialView.StartInputLock();

			var decorIds = GetDecorsToUnlock(houseContext.Game.houseManager.GetHouse(HouseType.Request).houseTemplateId);
			// Step numbers continue from 6. Each bought decor adds one, the first also adds one
			// for its dialog, and the closing adds two. With two decors bought, the steps are 6
			// and 7 for decor 0 and its dialog, 8 for decor 1, 9 for DialogMoreCash and 10 for
			// End.
			int nextTutorialStep = 6;
			for (int i = 0; i < decorIds.Length; ++i)
			{
				var curDecorId = decorIds[i];
				var decorTemplate = HouseDecorTemplate.GetById(curDecorId);
				var cost = decorTemplate?.GetCost(houseContext.Game.houseManager);

				// A decor is skipped when it has a cost that is not UNLOCK and that the player
				// cannot afford; a skipped decor logs no step.
				if (cost == null || cost.specType == SpecType.UNLOCK || houseContext.Game.IsHaveEnough(cost))
				{
					var houseSubView = houseContext.View.GetSubView<HouseSubView>();
					var uiHouseView = HouseSubViewExt.GetUIHouseView(houseContext.Game, houseContext.View, houseSubView, HouseCategory.REQUEST) as UIHouseRequestView;
					// Each frame is polled until the select view exists and its scroller is
					// initialized, because scrolling to a cell needs both.
					while (!uiHouseView.anchorDecorSelectView.IsHaveChild)
						yield return null;

					var decorSelectView = uiHouseView.anchorDecorSelectView.GetChild<UIHouseRequestDecorSelectView>();
					while (!decorSelectView.slotWidget.scroller.IsInitialized)
						yield return null;

					var decorCell = decorSelectView.slotWidget.scroller.ScrollToAndGetDecorCell(curDecorId);

					// When no cell is found for the id, this decor is passed over without a step.
					if (decorCell != null)
					{
						yield return tutorialView.ShowTappingHand(houseContext.Game,
																  houseContext.View,
																  () => decorCell.button,
																  new TutorialViewExt.Placement(new Vector2(0f, 60f), 120f));

						// The `!= true` comparison treats a null buy widget as not displayed, so
						// the loop keeps waiting until it appears.
						while (decorSelectView.BuyWidget?.widget.IsDisplayed != true)
							yield return null;


						yield return tutorialView.ShowTappingHand(houseContext.Game,
																  houseContext.View,
																  () => decorSelectView.BuyWidget.buyButton,
																  new TutorialViewExt.Placement(new Vector2(75f, 0f), 0f));

						SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialStep++, "BoughtDecor_"+i);

						if (i==0)
						{
							yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
															  new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, "Guide/HouseIntro/E_Charming")));

							SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialStep++, "BoughtDecorDialog_"+i);
						}
					}
				}
			}

			yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
															  new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, "Guide/HouseIntro/F_LoveIt"),
															  new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, "Guide/HouseIntro/G_Cash", "Guide/HouseIntro/H_GrowNursery")));

			
			SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialStep++, "DialogMoreCash");

			var gardenButton = hudSubView.GetButton<ToGardenHudButton>();
			yield return tutorialView.ShowTappingHand(houseContext.Game,
													  houseContext.View,
													  () => gardenButton.button,
													  new TutorialViewExt.Placement(new Vector2(), 110f));


			SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialStep++, "End");
			SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());

			tutorialView.EndInputLock();

		}

		/// <summary>
		/// "AptPink" is tested before "AptBlue", and each returns a fixed pair. Any other template
		/// keeps only the decors that cost HOUSE_IDEA and returns the cheapest two. For example,
		/// candidate costs of 20, 5 and 10 return the ids costing 5 and 10. No candidates gives an
		/// empty array, and then ExecuteGuide buys nothing.
		/// </summary>
		public static string[] GetDecorsToUnlock(string houseTemplate)
		{
			if (houseTemplate.Contains("AptPink"))
			{
				return new[]
				{
					"LittleTableWhiteFItemHDecorTemplate", "ShortBookshelfWhiteFItemHDecorTemplate",
				};	
			}
			
			if (houseTemplate.Contains("AptBlue"))
			{
				return new[]
				{
					"LittleTableBlackFItemHDecorTemplate", "ShortBookshelfBlackFItemHDecorTemplate",
				};	
			}
			
			var houseTempate = HouseTemplate.GetById(houseTemplate);
			var candidates = new System.Collections.Generic.List<StringIntPair>();
			for (int i=0;i<houseTempate.decorCount.Length;i++)
			{
				var pair = houseTempate.decorCount[i];
				var decor = HouseDecorTemplate.GetById(pair.key);
				if (decor != null && decor.cost!=null && decor.cost.specType==SpecType.HOUSE_IDEA)
				{
					candidates.Add(pair);
				}
			}
			// Sorts in ascending order of dropCount compared as doubles, looking up each template
			// again on every comparison.
			candidates.Sort((a,b)=>((double)HouseDecorTemplate.GetById(a.key).cost.dropCount).CompareTo((double)HouseDecorTemplate.GetById(b.key).cost.dropCount));
			
			var decorIds = new string[System.Math.Min(2,candidates.Count)];
			for (int i = 0; i < decorIds.Length; i++)
				decorIds[i] = candidates[i].key;
			return decorIds;
		}


		/// <summary>
		/// Marking the guide completed makes IsTriggerWhenEnabled return false from then on.
		/// </summary>
		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
		}
	}
}
