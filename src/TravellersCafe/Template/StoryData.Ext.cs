/*
 * Lets callers look up stories on StoryData by id or by chapter; both methods forward to
 * StoryDataExt.
 */
namespace Miraren.TravellersCafe.Template
{
    public abstract partial class StoryData
    {
        public static StoryData GetStoryById(string templateId) => StoryDataExt.GetStoryById(templateId);

        public static StoryData[] GetStoriesByChapter(int chapter) => StoryDataExt.GetStoriesByChapter(chapter);
    }
}
