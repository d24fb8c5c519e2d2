/*
 * Lazily builds and caches story definitions per chapter and indexes them by templateId. A
 * chapter's stories are created on the first request for it, numbered, and added to both
 * dictionaries; a lookup by id derives the chapter from the id's prefix and loads that chapter
 * first.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Miraren.AdorableGarden.Template
{
    public static class StoryDefExt
    {
        private static Dictionary<int, StoryDef[]> storiesByChapter = new Dictionary<int, StoryDef[]>();
        private static Dictionary<string, StoryDef> storiesById = new Dictionary<string, StoryDef>();

        /// <summary>
        /// 根据storyId获取StoryDef，先经过正则匹配提取Chapter字段，然后再匹配
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public static StoryDef GetStoryById(string templateId)
        {
            if (string.IsNullOrEmpty(templateId)) return null;
            // E.g. "Chap002HomelessBearReturnStoryDef" matches "Chap002", which parses to 2 and
            // maps to chapter index 1; ids without the prefix return null.
            var reg = new Regex("^Chap[0-9]+");
            var match = reg.Match(templateId);
            if(!match.Success) return null;
            // Called for its side effect of filling storiesById; its return value is not needed.
            GetStoriesByChapter(int.Parse(match.Value.Replace("Chap", "")) - 1);
            if (storiesById.ContainsKey(templateId)) return storiesById[templateId];
            return null;
        }

        /// <summary>
        /// 根据Chapter获取StoryDef
        /// </summary>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public static StoryDef[] GetStoriesByChapter(int chapter)
        {
            // Chapters with no factory yield null and are not cached, so they keep returning null.
            if (!storiesByChapter.ContainsKey(chapter))
            {
                var storyDefs = chapter switch
                {
                    0 => CreateChapter001Stories(),
                    1 => CreateChapter002Stories(),
                    _ => null
                };

                if (storyDefs != null)
                {
                    for (var i = 0; i < storyDefs.Length; i++)
                    {
                        // mainChapter is the 0-based chapter index and subChapter the 1-based
                        // position, e.g. the sheriff story, seventh in chapter index 0, gets 0 and
                        // 7.
                        storyDefs[i].mainChapter = chapter;
                        storyDefs[i].subChapter = i + 1;
                        // With duplicate templateIds the first registered story wins the id
                        // lookup.
                        if (!storiesById.ContainsKey(storyDefs[i].templateId))
                            storiesById.Add(storyDefs[i].templateId, storyDefs[i]);
                    }

                    storiesByChapter.Add(chapter, storyDefs);
                }
            }

            if (!storiesByChapter.ContainsKey(chapter)) return null;
            return storiesByChapter[chapter];
        }

        private static StoryDef[] CreateChapter001Stories()
        {
            return new StoryDef[]
            {
                new Chap001HeatherIntroStoryDef(),
                new Chap001DidHeatherDoItStoryDef(),
                new Chap001HeatherRivalStoryDef(),
                new Chap001HomelessBearIntroStoryDef(),
                new Chap001HeatherGivesLetterStoryDef(),
                new Chap001LetterSongHomeStoryDef(),
                new Chap001SheriffIntroStoryDef(),
                new Chap001MemoryLaneStoryDef(),
            };
        }
        
        private static StoryDef[] CreateChapter002Stories()
        {
            return new StoryDef[]
            {
                new Chap002HomelessBearReturnStoryDef(),
            };
        }
    }
}
