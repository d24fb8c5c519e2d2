using System.Collections;
using Miraren.TravellersCafe.AI;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A story chapter: where it waits (a special guest or a decor slot), what it needs to start and to preview,
    /// what it pays, and the scene it plays. mainChapter and subChapter come from its place in its chapter.
    /// </summary>
    public abstract partial class StoryData
    {
        public string templateId;
        public StringParamLoc title;
        public LootData.Chest[] unlockReq;
        public LootData.Chest[] rewards;
        public LootData.Chest[] previewReq;
        public string specialGuestId;
        public string decorSlotId;
        public int mainChapter;
        public int subChapter;

        public abstract IEnumerator TellStory(GameLogicContext context);
    }
}
