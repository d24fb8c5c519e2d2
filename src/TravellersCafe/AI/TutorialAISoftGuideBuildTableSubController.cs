/*
 * Runs an optional guided hint that leads the player from the HUD upgrade button into the decor
 * upgrade screen, onto one table slot, then into the purchase screen to buy a starter decor.
 * IsTrigger and ExecuteTutorial both call GetTargetDecor, which picks the first of two configured
 * slot and decor pairs that is not yet unlocked and can be bought. ExecuteTutorial is a coroutine
 * of three TapWithHand steps, each followed by a wait for the next overlay, and any abort
 * predicate ends it early through isInterrupted. The final unlock check sets isTutorialSuccess,
 * and OnDone reads it to decide whether completion is recorded.
 */
using System.Collections;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;
using UnityEngine;

using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAISoftGuideBuildTableSubController : TutorialAISubController
	{
		/// <summary>
		/// Checked against the tutorial manager's completed set and returned from GetTutorialId.
		/// </summary>
		public const string TUTORIAL_ID = "SoftGuideBuildTable";
		/// <summary>
		/// Written by ExecuteTutorial and read by OnDone; reset at the start of every run so an
		/// earlier success does not carry over.
		/// </summary>
		bool isTutorialSuccess;

		/// <summary>
		/// Fires only when this hint is not complete, no other tutorial is active, the player is in
		/// the cafe room, no overlay is open and a buyable target exists.
		/// </summary>
		public override bool IsTrigger(GameLogicContext context)
		{
			if (context.game.tutorialManager.IsTutorialComplete(TUTORIAL_ID))
			{
				return false;
			}
			// An empty current tutorial and the literal "None" both count as idle; "None" is also
			// what GetNextTutorialId hands back after this hint.
			if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial) && context.game.tutorialManager.curTutorial != "None")
			{
				return false;
			}
			CoreGameSettings settings = CoreGameSettings.GetSettings();
			if (context.game.CurRoomId != settings.cafeRoomId)
			{
				return false;
			}
			if (UIOverlayController.instance.GetFrontOverlay() != null)
			{
				return false;
			}
			GetTargetDecor(context, out string decorSlotId, out string decorId);
			return !string.IsNullOrEmpty(decorSlotId) && !string.IsNullOrEmpty(decorId);
		}

		/// <summary>
		/// A pair qualifies when its slot exists, the decor is not unlocked there and
		/// IsCanUnlockDecor passes with currency checked. Example: if the first table is already
		/// bought but the second is affordable, the second pair is returned; if neither qualifies,
		/// both outputs are null and IsTrigger returns false.
		/// </summary>
		void GetTargetDecor(GameLogicContext context, out string decorSlotId, out string decorId)
		{
			CoreGameSettings settings = CoreGameSettings.GetSettings();
			DecorSlot decorSlot = context.game.GetDecorSlot(settings.cafeTableSoftGuideDecorSlotId);
			if (decorSlot is not null && !decorSlot.IsUnlocked(settings.cafeTableSoftGuideStarterDecorId) &&
				context.game.IsCanUnlockDecor(settings.cafeTableSoftGuideStarterDecorId, isCheckCurrency: true))
			{
				decorSlotId = settings.cafeTableSoftGuideDecorSlotId;
				decorId = settings.cafeTableSoftGuideStarterDecorId;
				return;
			}

			decorSlot = context.game.GetDecorSlot(settings.cafeTableSoftGuideDecorSlotId2);
			if (decorSlot is not null && !decorSlot.IsUnlocked(settings.cafeTableSoftGuideStarterDecorId2) &&
				context.game.IsCanUnlockDecor(settings.cafeTableSoftGuideStarterDecorId2, isCheckCurrency: true))
			{
				decorSlotId = settings.cafeTableSoftGuideDecorSlotId2;
				decorId = settings.cafeTableSoftGuideStarterDecorId2;
				return;
			}

			decorSlotId = null;
			decorId = null;
		}

		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}
		public override bool IsLogAnalytics()
		{
			return false;
		}

		/// <summary>
		/// Returning "None" leaves the manager idle after completion, so other soft guides can
		/// trigger.
		/// </summary>
		protected override string GetNextTutorialId()
		{
			return "None";
		}

		public override IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			// Reset so that OnDone after an aborted run skips completion.
			isTutorialSuccess = false;
			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

			System.Func<MonoBehaviour> upgradeButton = () => { return hudView.upgradeButton.button; };

			AIDispatchQueue dispatcherQueue = ((context.ai.aiCoreGame as AIDispatchCoreGame).aiDispatcherQueueToMain.aiDispatcherChildren[0] as AIDispatchQueue);
			bool isInterrupted = false;

			// Leaving the cafe room, or any overlay other than DecorUpgradeView coming to the
			// front, interrupts; a DecorUpgradeView is tolerated because the next step waits for
			// exactly that screen.
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, upgradeButton, new TutorialSubViewController.TapHandOptions
			{
				delayTime = 1f
			}, () =>
			{
				if (context.game.CurRoomId != CoreGameSettings.GetSettings().cafeRoomId)
				{
					isInterrupted = true;
					return true;
				}
				if (UIOverlayController.instance.GetFrontOverlay() != null)
				{
					//not decor view? abort
					if (UIOverlayController.instance.GetFrontOverlay() is not DecorUpgradeView)
					{
						isInterrupted = true;
						return true;
					}
				}
				return false;
			});
			// An interruption in any step ends the guide without success, so the hint can be
			// offered again later.
			if (isInterrupted)
			{
				yield break;
			}

			while (UIOverlayController.instance.GetFrontOverlay() is not DecorUpgradeView)
			{
				yield return null;
				continue;
			}
			// The target is resolved again here, so it can differ from the pair seen when
			// IsTrigger fired.
			GetTargetDecor(context, out string decorSlotId, out string decorId);
			DecorUpgradeView upgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
			// ScrollTo is only attempted after the scroller has finished initializing.
			yield return upgradeView.roomScroller.WaitForInitializeDone();
			DecorUpgradeCellView cellView = null;
			// If no pair qualifies any more, for example because the currency was spent meanwhile,
			// the guide ends unsuccessfully.
			if (string.IsNullOrEmpty(decorSlotId))
			{
				yield break;
			}
			// Retries once per frame until ScrollTo yields a cell.
			while (cellView == null)
			{
				cellView = upgradeView?.ScrollTo(decorSlotId);
				if (cellView == null)
				{
					yield return null;
				}
			}

			// Hands back the cell's button only while that cell still shows the target slot
			// template, otherwise null.
			MonoBehaviour startButton()
			{
				if (cellView?.DecorSlotTemplateId == decorSlotId)
				{
					return cellView?.button;
				}
				return null;
			}

			// The purchase view is accepted here because the wait that follows expects it to open
			// from this tap.
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, startButton, new TutorialSubViewController.TapHandOptions
			{
			}, () =>
			{
				if (UIOverlayController.instance.GetFrontOverlay() is not DecorUpgradeView && UIOverlayController.instance.GetFrontOverlay() is not DecorPurchaseView)
				{
					isInterrupted = true;
					return true;
				}
				return false;
			});
			if (isInterrupted)
			{
				yield break;
			}

			while (UIOverlayController.instance.GetFrontOverlay() is not DecorPurchaseView)
			{
				yield return null;
				continue;
			}
			DecorPurchaseView purchaseView = UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView;
			// Scrolling to and preselecting the target decor means the guided buy button purchases
			// that decor.
			purchaseView.ScrollTo(decorId);
			purchaseView.SelectDecor(decorId);
			MonoBehaviour buyButton()
			{
				return purchaseView.buyButton;
			}

			// Interrupts if the purchase view closes or the player selects a different decor.
			yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, buyButton, new TutorialSubViewController.TapHandOptions
			{
			}, () =>
			{
				if (UIOverlayController.instance.GetFrontOverlay() is not DecorPurchaseView)
				{
					isInterrupted = true;
					return true;
				}
				if (((DecorPurchaseView)UIOverlayController.instance.GetFrontOverlay()).GetSelectedDecorId() != decorId)
				{
					isInterrupted = true;
					return true;
				}
				return false;
			});
			// Success comes from model state, not from the tap step: a player who buys and then
			// closes the view triggers an interruption here, yet the decor is unlocked and the run
			// still counts as a success.
			DecorSlot decorSlot = context.game.GetDecorSlot(decorSlotId);
			isTutorialSuccess = decorSlot.IsUnlocked(decorId);
		}

		/// <summary>
		/// On failure nothing is recorded, the hint stays incomplete and IsTrigger can fire again.
		/// </summary>
		public override void OnDone(GameLogicContext context)
		{
			if (isTutorialSuccess)
			{
				base.OnDone(context);
			}
		}
	}
}
