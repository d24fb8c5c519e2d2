/*
 * Decides when to run a short tutorial about the challenge house and then plays it as a coroutine.
 * IsTriggerWhenEnabled must pass every check before ExecuteGuide runs. ExecuteGuide leads the
 * player from the garden to the Request house, then to the Event house. If the full tutorial is
 * not yet completed it also walks through theme, rewards, enter and requirements, and it always
 * ends with the sharing message. Player input stays locked for the whole run, and each early
 * return or throw ends that lock first; OnDone marks both tutorial IDs completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Account;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class GuideAIChallengeHouseTutorialSubController : TutorialGuideAISubController
	{
		/// <summary>
		/// Keys checked against guideManager.completedGuideIds; GetGuideId reports only the short
		/// ID.
		/// </summary>
		public const string TUTORIAL_ID = "ShortChallengeHouseTutorial";
		public const string FULL_TUTORIAL_ID = "FullChallengeHouseTutorial";

		public override string GetGuideId() => TUTORIAL_ID;

		/// <summary>
		/// Returns false at the first failing check, so the guide fires only when a current
		/// challenge with an entry-ready definition exists, the short tutorial is not done, the
		/// garden is shown, no confirmed store products are pending, no overlay is open, and that
		/// challenge's house is either absent or incomplete past its deadline.
		/// </summary>
		public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			if (!houseContext.game.IsChallengeHouseUnlocked())
			{
				return false;
			}

			PlayerAuxSubManager playerAuxSubManager = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
			if (!playerAuxSubManager.IsInit())
			{
				return false;
			}

			// The null-conditional chain treats a missing aux record or data the same as having no
			// challenge houses.
			var challengeHouses = playerAuxSubManager.GetDbPlayerAux()?.playerAuxData?.challengeHouseManagers;
			if (challengeHouses == null)
			{
				return false;
			}

			// The last entry is taken as the current challenge; an empty list gives null and
			// blocks the trigger.
			var curChallengeHouse = challengeHouses.LastOrDefault();
			if (curChallengeHouse == null)
			{
				return false;
			}

			if (!houseContext.Game.IsChallengeHouseUnlocked())
			{
				return false;
			}

			var challengeHouseEventDef = HouseChallengeEventDef.GetEventDef(curChallengeHouse?.challengeId);
			if (challengeHouseEventDef == null)
			{
				return false;
			}

			var houseChallengeDef = challengeHouseEventDef?.GetHouseChallengeDefReadyForEntry();
			if (houseChallengeDef == null)
			{
				return false;
			}

			// Completing the full tutorial blocks this trigger only while the config check returns
			// true; otherwise the short tutorial can still run, and ExecuteGuide then skips steps
			// B to D.
			bool isChallengeHouseFullTutorialCompleted = gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
			if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew() && isChallengeHouseFullTutorialCompleted)
			{
				return false;
			}

			//Must not complete short challenge house tutorial
			if (gardenContext.Game.guideManager.completedGuideIds.Contains(TUTORIAL_ID))
			{
				return false;
			}

			//Must display garden
			if (!gardenContext.View.IsViewDisplayed)
			{
				return false;
			}

			//Gem purchase cannot be detected from Web Shop - delay for its potential fulfilment (to complete house before tutorial begins)
			if (gardenContext.Game.storeManager.confirmedProductIds != null && gardenContext.Game.storeManager.confirmedProductIds.Count > 0)
			{
				return false;
			}

			//Overlay cannot be opened (Fixes crash if this occurs at CHFullTutorial Step B !!!)
			if (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() > 0)
			{
				return false;
			}

			// Example: a null lookup, meaning the house has not been created, or the status
			// IncompleteAndPastDeadline lets the trigger pass; any other existing status returns
			// false.
			var challengeHouse = curChallengeHouse.GetChallengeHouse(houseChallengeDef.GetChallengeHouseId());
			if (challengeHouse != null && challengeHouse.status != ChallengeHouseStatus.IncompleteAndPastDeadline)
			{
				return false;
			}

			return true;
		}

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
			var houseSubView = houseContext.View.GetSubView<HouseSubView>();

			var curFestivalController = FestivalController.GetCurFestivalController(gardenContext.Game);

			// Read once at the start and used to decide whether the detailed B to D walkthrough
			// runs in this pass.
			bool isChallengeHouseFullTutorialCompleted = gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);

			// Taken before the first yield so the player cannot act while the guide sets up; it is
			// released on every exit from this coroutine shown below.
			tutorialView.StartInputLock();

			//Show Garden
			if (!gardenContext.View.IsViewDisplayed)
			{
				// Asks for the garden state through the event; the following loop polls once per
				// frame until the view reports it is displayed.
				houseContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden));
			}

			while (!gardenContext.View.IsViewDisplayed) yield return null;

			//Introduce the Event House
			yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
				new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc(I2.Loc.ScriptLocalization.Guide_ChallengeHouse.A_NewChallenge))
			), true);

			//Click House Button
			{
				var headsUpDisplaySubViewRef = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
				var toHouseButton = headsUpDisplaySubViewRef.GetButton<ToHouseHudButton>();

				//Wait for player to take action
				bool isClicked = false;
				// The button is supplied through a lambda so it is read when the hand is placed;
				// waiting stops if the garden is hidden or an overlay opens, leaving isClicked
				// false so the guide ends early.
				yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View, () => toHouseButton.button, new TutorialViewExt.Placement(new UnityEngine.Vector2(0, 6f), 120f), clickCallback: success => isClicked = success, canStopWaiting: () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen());
				if (!isClicked)
				{
					tutorialView.EndInputLock();
					yield break;
				}
			}

			//Wait for House View State
			while (!houseContext.View.IsViewDisplayed) yield return null;

			//Show Event House
			{
				// Puts the house view into the Request type so the house switch buttons are shown;
				// the loop below polls until the type change has taken effect.
				if (houseContext.View.GetHouseType().category != HouseCategory.Request)
				{
					houseContext.View.SetDisplayHouseType(HouseType.Request, forceFresh: true);
				}

				//Wait for View State
				while (houseContext.View.GetHouseType() != HouseType.Request) yield return null;

				//Find Event House Switch Button
				var header = houseContext.View.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>();
				// Takes the first switch button whose category is Event.
				var eventHouseBtn = header.houseButtons.FirstOrDefault(b => b.category == HouseCategory.Event);

				//Wait for player to press switch btn
				bool isClicked = false;
				// canStopWaiting always returns false, so the hand waits for a tap; the result is
				// not checked here, and the loop below waits for the Event category instead.
				yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View, () => eventHouseBtn.button, new TutorialViewExt.Placement(new UnityEngine.Vector2(0, 6f), 120f), clickCallback: success => isClicked = success, canStopWaiting: () => false);

				while (houseContext.View.CurHouseCategory != HouseCategory.Event) yield return null;

				//Introduce Challenge House
				{
					if (!isChallengeHouseFullTutorialCompleted)
					{
						// The as-cast yields null if the Event house view is not a
						// UIHouseChallengeView, in which case the lock is released and the
						// coroutine throws.
						var uiHouseEvent = houseSubView.GetUIHouseView(HouseCategory.Event) as UIHouseChallengeView;
						if (uiHouseEvent == null)
						{
							tutorialView.EndInputLock();
							throw new UnityException("[GuideAIChallengeHouseTutorialSubController].ExecuteGuide Failed to find UIHouseChallengeView");
						}

						//Wait for Enter Widget
						while (uiHouseEvent.EventView == null || uiHouseEvent.EventView.EnterWidget == null) yield return null;

						var challengeEnterWidget = uiHouseEvent.EventView.EnterWidget;

						{
							//Step B - Introduce the Theme
							var targetRectTransform = challengeEnterWidget.transform.Find("HeaderPanel") as RectTransform;
							// Highlights the header with a 5-unit margin on each side while the
							// theme dialog plays.
							tutorialView.DisplayHighlight(targetRectTransform, new TutorialViewExt.HighlightOptions { leftMargin = 5f, rightMargin = 5f, topMargin = 5f, botMargin = 5f });
							yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View,
							new DialogSequence(
								new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, new StringParamLoc(I2.Loc.ScriptLocalization.Guide_ChallengeHouse.B_Theme))
							), true);
						}

						tutorialView.StopHighlight();
						// Looked up once and shared by both reward steps; a null anywhere in the
						// chain leads to the exceptions below.
						var challengeInfoRewards = challengeEnterWidget.challengeInfo?.Find<UIChallengeInfoRewards>();

						{
							//Step C - Introduce the Rewards
							var targetRectTransform = challengeInfoRewards?.completeReward?.transform as RectTransform;
							if (targetRectTransform == null)
							{
								tutorialView.EndInputLock();
								throw new UnityException("[GuideAIChallengeHouseTutorialSubController].ExecuteGuide Failed to find Reward RectTransform");
							}
							tutorialView.DisplayHighlight(targetRectTransform, new TutorialViewExt.HighlightOptions { leftMargin = 5f, rightMargin = 5f, topMargin = 5f, botMargin = 5f });
							yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View,
							new DialogSequence(
								new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc(I2.Loc.ScriptLocalization.Guide_ChallengeHouse.C1_Rewards))
							), true);
						}

						{
							//Step C - Introduce the Star Rewards
							tutorialView.StopHighlight();
							// Highlights the star reward pool's active transform.
							var targetRectTransform = challengeInfoRewards?.starRewardPool.activeTransform;
							if (targetRectTransform == null)
							{
								tutorialView.EndInputLock();
								throw new UnityException("[GuideAIChallengeHouseTutorialSubController].ExecuteGuide Failed to find Reward RectTransform");
							}
							tutorialView.DisplayHighlight(targetRectTransform, new TutorialViewExt.HighlightOptions { leftMargin = 5f, rightMargin = 5f, topMargin = 5f, botMargin = 5f });
							yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View,
							new DialogSequence(
								new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc(I2.Loc.ScriptLocalization.Guide_ChallengeHouse.C_Rewards))
							), true);
						}

						//Click Enter
						tutorialView.StopHighlight();
						// Reset because the flag still holds the result from the house switch tap,
						// which must not count as the enter tap.
						isClicked = false;
						// Zero offset and zero angle put the hand over the button; waiting stops
						// if the house view is hidden or an overlay opens.
						yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View, () => challengeEnterWidget.enterButton, new TutorialViewExt.Placement(new UnityEngine.Vector2(0, 0f), 0f), clickCallback: success => isClicked = success, canStopWaiting: () => !houseContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen());
						if (!isClicked)
						{
							tutorialView.EndInputLock();
							yield break;
						}

						while (uiHouseEvent.DesignView == null) yield return null;

						{
							//Step D - Introduce the Requirements
							var targetRectTransform = uiHouseEvent.DesignView.requireDecorPool.transform.parent as RectTransform;
							tutorialView.DisplayHighlight(targetRectTransform, new TutorialViewExt.HighlightOptions { leftMargin = 18f, rightMargin = 18f });
							yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
								new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, new StringParamLoc(I2.Loc.ScriptLocalization.Guide_ChallengeHouse.D_Requirements))
							), true);
						}

						tutorialView.StopHighlight();
					}

					//Step E - Introduce Sharing
					yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
						new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc(I2.Loc.ScriptLocalization.Guide_ChallengeHouse.E_Share))
					), true);
				}
			}

			//End Input Lock
			tutorialView.EndInputLock();
		}

		/// <summary>
		/// Both IDs are marked so that the short-ID check in IsTriggerWhenEnabled fails from now
		/// on, and the full-ID check fails as well while the config check returns true.
		/// </summary>
		public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			//Mark as Complete (Short and Full tutorials are mutually exclusive)
			gardenContext.Game.guideManager.SetGuideCompleted(GuideAIChallengeHouseTutorialSubController.TUTORIAL_ID);
			gardenContext.Game.guideManager.SetGuideCompleted(GuideAIChallengeHouseTutorialSubController.FULL_TUTORIAL_ID);
		}
	}
}
