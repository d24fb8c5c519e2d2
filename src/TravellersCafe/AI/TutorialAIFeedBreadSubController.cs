/*
 * A tutorial step identified as "FeedBread" that names "UseOliver" as the step after it. Its
 * ExecuteTutorial ends at once without yielding a frame. A private helper finds the first bread
 * cell view in the scroller's first active line, and returns null when there are no cells or that
 * line has no anchors.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAIFeedBreadSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "FeedBread";


        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId()
        {
            return "UseOliver";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            yield break;
        }

        BreadCellView GetAnyBreadCellView(BreadScroller breadScroller)
        {
            if (breadScroller.GetNumberOfCells (breadScroller.scroller) <= 0)
                return null;

            // The active cell at StartDataIndex is cast with as, so the result is null if that
            // cell is not a BreadLineCellView.
            var breadLineCellView = breadScroller.scroller.GetActiveCellView (breadScroller.scroller.StartDataIndex) as BreadLineCellView;

            if (breadLineCellView.anchorCellViews == null ||
                breadLineCellView.anchorCellViews.Length == 0)
                return null;

            return breadLineCellView.anchorCellViews [0].GetChild<BreadCellView> ();
        }
    }
}
