/*
 * Holds shared story constants: speaker name keys, a pause lock name, choice identifiers and
 * per-speaker voice configs.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Audio;

namespace Miraren.AdorableGarden.View
{
    public static class StoryUtil
    {
        public const string NAME_HIDDEN = "";
        
        /// <summary>
        /// Speaker names are kept as path-style keys under "Story/Name/".
        /// </summary>
        public const string NAME_UNNOWN = "Story/Name/Unknown";
        public const string NAME_YOU = "Story/Name/You";
        public const string NAME_PARTNER = "Story/Name/Partner";
        public const string NAME_HEATHER = "Story/Name/Heather";
        public const string NAME_MAMA_BEAR = "Story/Name/MamaBear";
        public const string NAME_HOMELESS_BEAR = "Story/Name/HomelessBear";
        public const string NAME_SHERIFF = "Story/Name/Sheriff";
        
        /// <summary>
        /// String id of the story pause lock.
        /// </summary>
        public const string PAUSE_LOCK_STORY = "Story";
        
        /// <summary>
        /// Choice identifiers are plain strings, so a mistyped copy elsewhere simply compares
        /// unequal without any error.
        /// </summary>
        public const string CHOICE_HOMELESS_BEAR_GOT_FLOWER = "HomelessBearGotFlower";
        public const string CHOICE_HOMELESS_BEAR_GOT_STRAWBERRY = "HomelessBearGotStrawberry";
        
        /// <summary>
        /// VOICE_DEFAULT reuses VoiceConfig.Default. Each speaker voice is built from four
        /// constructor values, and because the fields are static readonly every caller shares the
        /// same instances.
        /// </summary>
        public static readonly VoiceConfig VOICE_DEFAULT = VoiceConfig.Default;
        public static readonly VoiceConfig VOICE_HEATHER = new VoiceConfig(0.2f, 1f, 0f, 600f);
        public static readonly VoiceConfig VOICE_PARTNER = new VoiceConfig(0.05f, 1f, 4000f, 0f);
        public static readonly VoiceConfig VOICE_SHERIFF = new VoiceConfig(-0.15f, 0.9f, 3000f, 0f);
        public static readonly VoiceConfig VOICE_HOMELESS_BEAR = new VoiceConfig(0.05f, 1f, 0f, 0f);
    }
}
