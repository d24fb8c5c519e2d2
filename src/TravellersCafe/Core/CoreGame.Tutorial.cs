/*
 * Tutorial progress on CoreGame, held in the TutorialManager. Per-id completion is passed straight
 * through, and the first-time-user state is a nullable string where null means none is pending.
 */
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        public TutorialManager tutorialManager = new TutorialManager();

        public void SetTutorialComplete(string tutorialId) => tutorialManager.SetTutorialComplete(tutorialId);

        public bool IsTutorialCompleted(string tutorialId) => tutorialManager.IsTutorialComplete(tutorialId);

        public bool IsTutorialHaveFTUEState() => tutorialManager.ftueState != null;

        /// <summary>
        /// Records the basic tutorial just passed as the first-time-user state.
        /// </summary>
        public void SetTutorialFTUENonNullState(string tutorialId) => tutorialManager.ftueState = tutorialId ?? string.Empty;

        /// <summary>
        /// Null is the done marker, so IsTutorialHaveFTUEState returns false afterwards.
        /// SetTutorialFTUENonNullState maps a null id to an empty string, so that a null id still
        /// counts as a state.
        /// </summary>
        public void SetTutorialFTUEDone() => tutorialManager.ftueState = null;
    }
}
