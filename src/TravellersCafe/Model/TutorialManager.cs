using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's tutorial progress: the chained tutorial due next, the tutorials done, and the first-time-user
    /// state (the last basic tutorial passed; null once the first-time tutorials are over).
    /// </summary>
    public class TutorialManager
    {
        public const string FIRST_TUTORIAL_ID = "IntroCutscenes";

        public string curTutorial = FIRST_TUTORIAL_ID;
        public string ftueState = string.Empty;
        public HashSet<string> completedTutorials = new HashSet<string>();

        public void SetCurTutorial(string tutorialId)
        {
            curTutorial = tutorialId;
        }

        public bool IsTutorialComplete(string tutorialId)
        {
            return tutorialId != null && completedTutorials.Contains(tutorialId);
        }

        public void SetTutorialComplete(string tutorialId)
        {
            completedTutorials.Add(tutorialId);
        }
    }
}
