using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's daily quests (and when they were made), the current guided task and the uids of the guided
    /// tasks done.
    /// </summary>
    public class QuestManager
    {
        public List<Quest> quests = new List<Quest>();
        public DateTimeOffset questGeneratedAt;
        public GuidedTask guidedTask;
        public List<string> completedTasks = new List<string>();

        public void UpdateQuestGeneratedAt(DateTimeOffset generatedAt)
        {
            questGeneratedAt = generatedAt;
        }
    }
}
