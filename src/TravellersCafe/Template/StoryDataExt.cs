/*
 * Resolves story objects by chapter number or by template id, building each chapter's list lazily
 * and caching it in two static dictionaries. GetStoryById reads the chapter number from the id,
 * makes sure that chapter is loaded through GetStoriesByChapter, then looks the id up.
 * GetStoriesByChapter builds a chapter from its factory on first request, numbers the stories and
 * fills both caches. Later calls return the same array and instances.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public static class StoryDataExt
    {
        /// <summary>
        /// Keyed by chapter number. An entry exists only for chapters whose factory returned
        /// stories, so unknown chapters are never cached.
        /// </summary>
        private static Dictionary<int, StoryData[]> storiesByChapter = new Dictionary<int, StoryData[]>();
        /// <summary>
        /// Filled as a side effect of loading chapters, so it knows only the ids of chapters
        /// already requested.
        /// </summary>
        private static Dictionary<string, StoryData> storiesById = new Dictionary<string, StoryData>();

        public static StoryData GetStoryById(string templateId)
        {
            // Takes the leading chapter number; for an id like "Chap002X", "Chap002" becomes "002"
            // and parses to 2. An id without that prefix returns null. The lookup succeeds only if
            // that number names the chapter holding the id, or the holding chapter was loaded
            // earlier. A digit run too large for an int makes int.Parse throw.
            var regex = new Regex("^Chap[0-9]+");
            var match = regex.Match(templateId);
            if (!match.Success)
            {
                return null;
            }

            GetStoriesByChapter(int.Parse(match.Value.Replace("Chap", "")));
            if (storiesById.ContainsKey(templateId))
            {
                return storiesById[templateId];
            }

            return null;
        }
        
        public static StoryData[] GetStoriesByChapter(int chapter)
        {
            // On the first request for a chapter, its stories are built, numbered and registered.
            // Chapters outside 1 to 7 leave stories null, so nothing is stored for them.
            if (!storiesByChapter.ContainsKey(chapter))
            {
                StoryData[] stories = null;
                switch (chapter)
                {
                    case 1:
                        stories = CreateChapter001Stories();
                        break;
                    case 2:
                        stories = CreateChapter002Stories();
                        break;
                    case 3:
                        stories = CreateChapter003Stories();
                        break;
                    case 4:
                        stories = CreateChapter004Stories();
                        break;
                    case 5:
                        stories = CreateChapter005Stories();
                        break; 
                    case 6:
                        stories = CreateChapter006Stories();
                        break;
                    case 7:
                        stories = CreateChapter007Stories();
                        break;
                }

                if (stories != null)
                {
                    // subChapter is the 1-based position in the factory array;
                    // Chap001RichmondIntroStoryData, second in chapter one, gets mainChapter 1 and
                    // subChapter 2. Reordering a factory therefore renumbers its stories. If two
                    // stories share a templateId, the first one registered keeps that id.
                    for (int i = 0; i < stories.Length; i++)
                    {
                        stories[i].mainChapter = chapter;
                        stories[i].subChapter = i + 1;
                        if (!storiesById.ContainsKey(stories[i].templateId))
                        {
                            storiesById.Add(stories[i].templateId, stories[i]);
                        }
                    }
                    storiesByChapter.Add(chapter, stories);
                }
            }

            // Chapters with no factory end up here and return null on every call.
            if (!storiesByChapter.ContainsKey(chapter))
            {
                return null;
            }

            return storiesByChapter[chapter];
        }

        /// <summary>
        /// Array order here sets each story's subChapter. The factory runs only on the first
        /// request for its chapter, because the result is cached.
        /// </summary>
        private static StoryData[] CreateChapter001Stories()
        {
            return new StoryData[]
            {
                new Chap001MeetMeStoryData(),
                new Chap001RichmondIntroStoryData(),
                new Chap001IsAlessiaHomelessStoryData(),
                new Chap001CampingMemoryStoryData()
            };
        }

        private static StoryData[] CreateChapter002Stories()
        {
            return new StoryData[]
            {
                new Chap002MightyFortStoryData(),
                new Chap002DotingNoraStoryData(),
                new Chap002CrimsonMoonStoryData(),
                new Chap002AdventureLodgeStoryData ()
            };
        }
        
        private static StoryData[] CreateChapter003Stories()
        {
            return new StoryData[]
            {
                new Chap003BestRoomieStoryData(),
                new Chap003HiddenTreasureStoryData(),
                new Chap003LostHeirloomStoryData(),
                new Chap003WhatTheEggStoryData(),
                new Chap003CuriousFindingsStoryData (),
                new Chap003IsAlessiaThiefStoryData()
            };
        }

        private static StoryData[] CreateChapter004Stories()
        {
            return new StoryData[]
            {
                new Chap004HumptyDumptyStoryData(),
                new Chap004Pottery101StoryData(),
                new Chap004SweetAllureStoryData(),
                new Chap004BitterSweetStoryData()
            };
        }
        
        private static StoryData[] CreateChapter005Stories()
        {
            return new StoryData[]
            {
                new Chap005SmellOfStarsStoryData(),
                new Chap005SilvertailStoryData(),
                new Chap005OliversSecretStoryData(),
                new Chap005PlaytimesOverStoryData()
            };
        }
        
        private static StoryData[] CreateChapter006Stories()
        {
            return new StoryData[]
            {
                new Chap006RightfulOwnerStoryData(),
                new Chap006PromisedFavorStoryData(),
                new Chap006SmokedStoryData()
            };
        }
        
        private static StoryData[] CreateChapter007Stories()
        {
            return new StoryData[]
            {
                new Chap007CuriousScentStoryData(),
                new Chap007MotherApprovesStoryData(),
                new Chap007BeyondGoodAndEvilStoryData(),
                new Chap007HighTeaStoryData(),
                new Chap007AngryLoveStoryData()
            };
        }
    }
}
