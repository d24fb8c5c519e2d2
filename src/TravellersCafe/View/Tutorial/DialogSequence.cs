using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View.Tutorial
{
    /// <summary>
    /// A scripted conversation: its messages in the order they are shown.
    /// </summary>
    public class DialogSequence
    {
        public DialogMessage[] dialogSequence;

        public static DialogSequence Create(params DialogMessage[] messages)
        {
            return new DialogSequence { dialogSequence = messages };
        }
    }

    /// <summary>
    /// One speaker's turn: the unit that speaks (its template id, or a sprite shown instead), where its
    /// bubble sits and the texts shown one after another in that bubble.
    /// </summary>
    public partial class DialogMessage
    {
        public string unitTemplateId;
        public SkyAssetSprite overrideSprite;
        public UnitSpeechBubble.Position position;
        public FloatMessage.Message[] messages;

        public static DialogMessage Create(string unitTemplateId, UnitSpeechBubble.Position speechBubblePosition, params StringParamLoc[] stringLocs)
        {
            return Create(unitTemplateId, null, speechBubblePosition, stringLocs);
        }

        public static DialogMessage Create(string unitTemplateId, SkyAssetSprite overrideSprite, UnitSpeechBubble.Position speechBubblePosition, params StringParamLoc[] stringLocs)
        {
            return new DialogMessage { unitTemplateId = unitTemplateId, overrideSprite = overrideSprite, position = speechBubblePosition, messages = FloatMessage.ToMessages(-1f, stringLocs) };
        }
    }
}
