/*
 * Runs a soft guide that keeps tapping a hand on the HUD promote button while the first child
 * dispatcher queue is empty and the player has under 32 of the second currency. IsTrigger
 * debounces the Promote resource, firing only once its value has stayed unchanged for at least 3
 * seconds of game time across successive calls, kept in two fields. ExecuteTutorial clears that
 * memory, loops TapWithHand until interrupted or until a unit shows up in the queue, and counts
 * success when the main dispatcher queue holds a unit; OnDone completes the guide only then.
 */
using System.Collections;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class TutorialAISoftGuidePromoteSubController : TutorialAISubController
	{
		public const string TUTORIAL_ID = "SoftGuidePromote";
		bool isTutorialSuccess;

		/// <summary>
		/// Last Promote count seen by IsTrigger and the Time.time it was first seen; -1 means no
		/// sample yet.
		/// </summary>
		long lastKnownPromoteValue = -1;
		float lastKnownPromoteValueAt = -1;

		/// <summary>
		/// Both fields are cleared first and restored only after every gate passes, so a failed
		/// gate restarts the 3-second wait from the next call.
		/// </summary>
		public override bool IsTrigger(GameLogicContext context)
		{
			//these are per-instance logics
			long lastKnownPromoteValue = this.lastKnownPromoteValue;
			float lastKnownPromoteValueAt = this.lastKnownPromoteValueAt;
			this.lastKnownPromoteValue = -1;
			this.lastKnownPromoteValueAt = -1;

			if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial) && context.game.tutorialManager.curTutorial != "None")
			{
				return false;
			}
			// The guide stops being offered once the rounded SecondCurrency perk value reaches 32.
			if (context.game.CountPerkValue(SpecType.SecondCurrency).RoundToLong() >= 32)
			{
				return false;
			}
			if (context.game.CurRoomId != CoreGameSettings.GetSettings().cafeRoomId)
			{
				return false;
			}
			AIDispatchQueue dispatcherQueue = ((context.ai.aiCoreGame as AIDispatchCoreGame).aiDispatcherQueueToMain.aiDispatcherChildren[0] as AIDispatchQueue);
			// Offered only while the first child queue exists and holds no units.
			if (dispatcherQueue is null || dispatcherQueue.unitIds.Count > 0)
			{
				return false;
			}

			this.lastKnownPromoteValue = lastKnownPromoteValue;
			this.lastKnownPromoteValueAt = lastKnownPromoteValueAt;

			long promoteValue = context.game.GetResourceCount(SpecType.Promote);
			// A changed value, or the first sample after a reset (-1), records the value and time
			// and returns false.
			if (this.lastKnownPromoteValue != promoteValue)
			{
				this.lastKnownPromoteValue = promoteValue;
				this.lastKnownPromoteValueAt = Time.time;
				return false;
			}

			// Example: Promote reads 5 at t=10 and is recorded; a call at t=12 still sees 5 and
			// returns false; a call at t=13.1 sees 5 again and returns true.
			if (Time.time - this.lastKnownPromoteValueAt < 3f)
			{
				return false;
			}

			return true;
		}
		public override string GetTutorialId()
		{
			return TUTORIAL_ID;
		}
		public override bool IsLogAnalytics()
		{
			return false;
		}

		protected override string GetNextTutorialId()
		{
			return "None";
		}

		public override IEnumerator ExecuteTutorial(GameLogicContext context)
		{
			isTutorialSuccess = false;
			// Clearing the samples means another steady 3-second period is needed before the guide
			// can fire again.
			lastKnownPromoteValueAt = -1;
			lastKnownPromoteValue = -1;

			TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
			HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

			System.Func<MonoBehaviour> promoteButton = () => { return hudView.promoteButton.button; };
			AIDispatchCoreGame aiDispatchCoreGame = (context.ai.aiCoreGame as AIDispatchCoreGame);
			AIDispatchQueue dispatcherQueue = (aiDispatchCoreGame.aiDispatcherQueueToMain.aiDispatcherChildren[0] as AIDispatchQueue);
			bool isFirstTap = true;
			bool isInterrupted = false;

			// The first tap shows at once, later ones after a 1 second delay; the loop ends when
			// the predicate interrupts or the queue gains a unit.
			while (!isInterrupted && dispatcherQueue is not null && dispatcherQueue.unitIds.Count <= 0)
			{
				yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, promoteButton, new TutorialSubViewController.TapHandOptions
				{
					delayTime = isFirstTap ? 0f : 1f,
				}, () =>
				{
					if (context.game.CurRoomId != CoreGameSettings.GetSettings().cafeRoomId)
					{
						isInterrupted = true;
						return true;
					}
					if (UIOverlayController.instance.GetFrontOverlay() != null)
					{
						isInterrupted = true;
						return true;
					}
					return false;
				});
				isFirstTap = false;
			}
			// Success is read from the parent dispatcher queue's units, not from the child queue
			// used by the loop.
			if (aiDispatchCoreGame.aiDispatcherQueueToMain.unitIds.Count > 0)
			{
				isTutorialSuccess = true;
			}
		}

		public override void OnDone(GameLogicContext context)
		{
			if (isTutorialSuccess)
			{
				base.OnDone(context);
			}
		}
	}
}
