namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's story progress: the last chapter played (0 for none), the next one and the guest (unit instance id,
    /// -1 for none) or decor slot it waits at.
    /// </summary>
    public class StoryManager
    {
        public string nextStoryId;
        public long targetUnitId = -1;
        public string targetDecorSlotId;
        public long lastTargetUnitId = -1;
        public int lastCompletedMainChapter;
        public int lastCompletedSubChapter;
    }
}
