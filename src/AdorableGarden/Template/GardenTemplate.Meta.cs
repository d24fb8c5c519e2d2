namespace Miraren.AdorableGarden.Template
{
    public partial class GardenTemplate
    {
        public string name;

        /// <summary>
        /// The chapter whose sub-chapters hold the garden, and the garden's index in it; both -1
        /// when no chapter holds it.
        /// </summary>
        public static void GetChapterByGardenTemplate(string gardenTemplateId, out int chapterIdx, out int gardenIdx)
        {
            for (int i = 0; i < ChapterTemplate.ChapterCount(); i++)
            {
                ChapterTemplate chapter = ChapterTemplate.GetChapterByIndex(i);
                int index = chapter == null ? -1 : System.Array.IndexOf(chapter.subChapterGardenTemplateIds, gardenTemplateId);
                if (index >= 0)
                {
                    chapterIdx = i;
                    gardenIdx = index;
                    return;
                }
            }
            chapterIdx = -1;
            gardenIdx = -1;
        }
    }
}
