using Miraren.Audio;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class StoryDialogMessage
    {
        /// <summary>
        /// The chapter story defs name their lines this way: the unit shown, the speaker's name
        /// term, the voice, one speech line, the expression and the side the icon sits on.
        /// </summary>
        public StoryDialogMessage(string viewName, string speakerName, VoiceConfig voiceAudio, StringParamLoc speech,
            DialogEmotions expression, UISpeechDialog.Position anchor)
            : this(viewName, speakerName, expression, voiceAudio, anchor, speech)
        {
        }
    }
}
