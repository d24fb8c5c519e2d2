using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Story progress: the next story to play, the unit it targets (-1 for none), the chapter of
    /// the last story played and the choices the player made in stories.
    /// </summary>
    public class StoryManager
    {
        public string nextStoryId;
        public long targetUnitId = -1;
        public int lastStoryMainChap;
        public int lastStorySubChap;
        public Dictionary<string, int> choices = new Dictionary<string, int>();

        public void AddChoice(string choiceId, int choice)
        {
            choices[choiceId] = choice;
        }

        /// <summary>
        /// The choice made, or 0 when none was.
        /// </summary>
        public int GetChoice(string choiceId)
        {
            int choice;
            return choices.TryGetValue(choiceId, out choice) ? choice : 0;
        }
    }
}
