using System;
using System.Collections;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static partial class TutorialViewExt
    {
        /// <summary>
        /// The tapping hand of the event guides: it ends when the tap lands, the target is gone, or
        /// shouldCancelCheckOpt turns true; isClickThroughCallbackOpt gets true only for a tap.
        /// </summary>
        public static IEnumerator ShowTappingHand(this TutorialView view, BaseGame game, BaseGameView gameView, Func<MonoBehaviour> targetFunc, Placement placement,
            Func<bool> shouldCancelCheckOpt, Action<bool> isClickThroughCallbackOpt = null)
        {
            return view.ShowTappingHand(game, gameView, targetFunc, placement, (Camera)null, shouldCancelCheckOpt, isClickThroughCallbackOpt);
        }

        /// <summary>
        /// As above, with interactionRect the view whose tap counts (the hand then points at it);
        /// null leaves the target's own tap.
        /// </summary>
        public static IEnumerator ShowTappingHand(this TutorialView view, BaseGame game, BaseGameView gameView, Func<MonoBehaviour> targetFunc, Placement placement,
            Behaviour interactionRect, Func<bool> shouldCancelCheckOpt, Action<bool> isClickThroughCallbackOpt)
        {
            Func<MonoBehaviour> tapTargetFunc = interactionRect is MonoBehaviour tapTarget ? () => tapTarget : targetFunc;
            return view.ShowTappingHand(game, gameView, tapTargetFunc, placement, (Camera)null, shouldCancelCheckOpt, isClickThroughCallbackOpt);
        }
    }
}
