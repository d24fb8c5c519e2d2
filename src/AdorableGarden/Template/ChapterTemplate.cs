using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A chapter of the garden story: its index, its name, and per sub-chapter the garden played in it.
    /// </summary>
    public class ChapterTemplate : TemplateBase<ChapterTemplate>
    {
        public int chapterIndex;
        public string name;
        public string[] subChapterGardenTemplateIds = new string[0];

        public static ChapterTemplate GetChapterByIndex(int chapterIndex)
        {
            return All.FirstOrDefault(chapter => chapter.chapterIndex == chapterIndex);
        }

        public static int ChapterCount()
        {
            return All.Count();
        }

        /// <summary>
        /// The sub-chapter before (mainChap, subChap): the previous one in the chapter, or the last one of
        /// the chapter before; (0, 0) has none before it and stays (0, 0).
        /// </summary>
        public static void GetLastChapter(int mainChap, int subChap, out int lastMainChap, out int lastSubChap)
        {
            lastMainChap = mainChap;
            lastSubChap = subChap - 1;
            if (lastSubChap < 0)
            {
                ChapterTemplate previous = GetChapterByIndex(mainChap - 1);
                lastMainChap = previous == null ? mainChap : mainChap - 1;
                lastSubChap = previous == null ? 0 : previous.GetNumSubChaps() - 1;
            }
        }

        public int GetNumSubChaps()
        {
            return subChapterGardenTemplateIds.Length;
        }

        /// <summary>
        /// The garden template id of the sub-chapter, or null outside the chapter.
        /// </summary>
        public string GetSubChapterByIndex(int subChapterIndex)
        {
            return subChapterIndex >= 0 && subChapterIndex < subChapterGardenTemplateIds.Length ? subChapterGardenTemplateIds[subChapterIndex] : null;
        }
    }
}
