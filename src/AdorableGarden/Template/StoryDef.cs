using System.Collections;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A story beat: what unlocks it, what it rewards, the special guest who brings it and the
    /// scene it plays (TellStory). Stories are found by id or by chapter (StoryDefExt).
    /// </summary>
    public abstract class StoryDef
    {
        public string templateId;
        public StringParamLoc title;
        public LootChest[] unlockReq;
        public LootChest[] rewards;
        /// <summary>
        /// The unit template of the guest who brings the story, or null.
        /// </summary>
        public string specialGuestId;
        /// <summary>
        /// The chapter the story belongs to (0-based) and its 1-based place in it, set when the
        /// chapter's stories are built.
        /// </summary>
        public int mainChapter;
        public int subChapter;

        public abstract IEnumerator TellStory(LogicContext context);

        public static StoryDef GetStoryById(string templateId) => StoryDefExt.GetStoryById(templateId);
        public static StoryDef[] GetStoriesByChapter(int chapter) => StoryDefExt.GetStoriesByChapter(chapter);
    }
}
