using Miraren.Audio;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class DialogSequence
    {
        /// <summary>
        /// Adds one message after the others and gives the sequence back, so guides can chain
        /// their lines.
        /// </summary>
        public DialogSequence Msg(string unitTemplateId, UISpeechDialog.Position iconPos, params StringParamLoc[] messageLines)
        {
            DialogMessage[] longer = new DialogMessage[messages.Length + 1];
            messages.CopyTo(longer, 0);
            longer[messages.Length] = new DialogMessage(unitTemplateId, iconPos, messageLines);
            messages = longer;
            return this;
        }
    }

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
