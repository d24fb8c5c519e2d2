using System;
using System.Collections;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public static partial class StoryChoiceOverlayExt
    {
        /// <summary>
        /// The story defs' form of ShowAndWaitForChoice: the overlay stays until isWaitingChoice
        /// turns false.
        /// </summary>
        public static IEnumerator ShowAndWaitForChoice<TGame>(
            TGame baseGame, BaseGameView baseView,
            StoryChoiceOverlay overlay, StoryChoiceOverlay.StoryChoiceData chooseData,
            Func<bool> isWaitingChoice) where TGame : BaseGame
        {
            return ShowAndWaitForChoice(baseGame, baseView, overlay, chooseData, isWaitingChoice);
        }
    }
}
