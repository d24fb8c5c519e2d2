/*
 * Serves as the base for tutorial steps driven by the AI layer: subclasses supply their ID, the
 * coroutine that runs them and the ID to hand over to. By default a step triggers when the
 * tutorial manager's current tutorial equals its own ID, logs analytics and reports save lock as
 * true; soft guides override IsTrigger with their own gates. OnDone records completion, updates
 * the FTUE state, flags the player data at the configured last basic tutorial, and then moves the
 * manager on to the next ID, which the next step's default IsTrigger matches.
 */
using System.Collections;
using System.Collections.Generic;
namespace Miraren.TravellersCafe.AI
{
    public abstract partial class TutorialAISubController
	{
		public abstract IEnumerator ExecuteTutorial(GameLogicContext context);
		public abstract string GetTutorialId();
		protected abstract string GetNextTutorialId();

		/// <summary>
		/// Chained steps rely on this: the previous step's OnDone sets curTutorial to this step's
		/// ID.
		/// </summary>
		public virtual bool IsTrigger(GameLogicContext context)
		{
			return context.game.tutorialManager.curTutorial == GetTutorialId();
		}
		public virtual bool IsLogAnalytics()
		{
			return true;
		}
		public virtual bool IsSaveLock()
		{
			return true;
		}
		public virtual void OnDone(GameLogicContext context)
		{
			// Completion is recorded before the FTUE state and the hand-over, so it is already set
			// when the next ID is applied.
			context.game.SetTutorialComplete(GetTutorialId());
			if (context.game.IsTutorialHaveFTUEState())
			{
				context.game.SetTutorialFTUENonNullState(GetTutorialId());
				// FTUE is marked done only when FTUE state exists and this step is the configured
				// last basic tutorial.
				if (CoreGameSettings.GetSettings().lastBasicTutorialId == GetTutorialId())
				{
					context.game.SetTutorialFTUEDone();
				}
			}
			// The account records that the basic tutorials are behind the player (the rate-us prompt waits for it).
			if (CoreGameSettings.GetSettings().lastBasicTutorialId == GetTutorialId())
			{
				MetaManager.instance.GetSubManager<Miraren.Account.PlayerDataSubManager>().GetDbPlayerData().playerDataManager.isBasicTutorialDone = true;
			}
			// Done last; a next ID of "None" leaves the manager idle so soft guides can pass their
			// idle check.
			context.game.tutorialManager.SetCurTutorial(GetNextTutorialId());
		}

		/// <summary>
		/// Instances are created once in a static initializer and reused, so per-instance fields
		/// such as isTutorialSuccess or the promote debounce samples persist between calls and
		/// runs.
		/// </summary>
		public static List<TutorialAISubController> controllers = new()
		{
			new TutorialAIIntroCutscenesSubController(),
			new TutorialAIFirstGuestSubController(),
			new TutorialAIBuildMenuSubController(),
			new TutorialAIPromoteSubController(),
			new TutorialAIUnlockRecipeSubController(),
			new TutorialAIUseOliverSubController(),
			new TutorialAIStarsSubController(),
			new TutorialAIFirstClaimTruckSubController(),
			new TutorialAIUnlockSanctuarySubController(),
			new TutorialAIFirstEggSubController(),
			new TutorialAIFirstPotSubController(),
			new TutorialAIFirstCandySubController(),
			new TutorialAIFirstChocSubController(),
			new TutorialAIHatchEggSubController(),
			new TutorialAISummonFairySubController(),
			new TutorialAISoftGuideClaimLoginRewardSubController(),
			new TutorialAILoginRewardSubController(),
			new TutorialAIAngryGuestSubController(),
			new TutorialAIUnlockBakerySubController(),
			new TutorialAIShowOvenSubController(),
			new TutorialAIFirstClaimWindmillSubController(),
			new TutorialAIOvenBakeBreadSubController(),
			new TutorialAIOvenFeedBreadSubController(),
			new TutorialAIUnlockCampSubController(),
			new TutorialAIShowTentSubController(),
			new TutorialAIFirstCamperSubController(),
			new TutorialAIShowLodgeSubController(),
			new TutorialAITreasureHuntSubController(),
			new TutorialAIUnlockSkinSubController(),
			new TutorialAISoftGuideBuildTableSubController(),
			new TutorialAISoftGuideTakeOrdersSubController(),
			new TutorialAISoftGuidePromoteSubController(),
			new TutorialAISoftGuideClaimTruckTipsSubController(),
			new TutorialAISoftGuideClaimWindmillTipsSubController(),

			new TutorialAISoftGuideOfferLastChanceSubController(),
			new TutorialAISoftGuideLiveEventLastChanceSubController(),
			new TutorialAISoftGuidePopupOfferSubController()
		};
	}
}
