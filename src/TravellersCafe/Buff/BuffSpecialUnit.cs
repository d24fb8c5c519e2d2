/*
 * Base for special-guest buffs, giving them a coroutine that plays an intro dialog while player
 * input, the tutorial flow and the game's pause lock are all held, then releases the pause and
 * tutorial locks in reverse order.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffSpecialUnit : Buff
    {
        protected IEnumerator IntroDialog(GameLogicContext context, DialogSequence dialog, System.Action doneCallback)
        {
            var subView = context.view.GetSubView<TutorialSubView>();
            TutorialSubViewController.StartInputLock();

            context.ai.tutorialAI.IncTutorialLock("BuffSpecialUnitIntroChat");
            context.ai.IncPauseLock("BuffSpecialUnitIntroChat");

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, subView, dialog, true);

            context.ai.DecPauseLock("BuffSpecialUnitIntroChat");
            context.ai.tutorialAI.DecTutorialLock("BuffSpecialUnitIntroChat");

            // The callback runs before EndInputLock, so anything it opens starts while input is
            // still locked.
            doneCallback.Invoke();
            TutorialSubViewController.EndInputLock();
        }
    }
}
