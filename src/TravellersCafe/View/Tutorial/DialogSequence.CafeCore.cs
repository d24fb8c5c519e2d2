using System.Collections.Generic;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View.Tutorial
{
    /// <summary>
    /// Messages whose speaker is named by its template class (the class name is the template id), and the
    /// builder the stories chain: the sprite state, then the texts in the order they are set.
    /// </summary>
    public partial class DialogMessage
    {
        public static DialogMessage Create<T>(UnitSpeechBubble.Position speechBubblePosition, params StringParamLoc[] stringLocs) where T : UnitData
        {
            return Create(typeof(T).Name, speechBubblePosition, stringLocs);
        }

        public static DialogMessage Create<T>(SkyAssetSprite overrideSprite, UnitSpeechBubble.Position speechBubblePosition, params StringParamLoc[] stringLocs) where T : UnitData
        {
            return Create(typeof(T).Name, overrideSprite, speechBubblePosition, stringLocs);
        }

        /// <summary>
        /// A message with no text yet; position is the bubble's position as its number.
        /// </summary>
        public static DialogMessage Create<T>(int position) where T : UnitData
        {
            return Create(typeof(T).Name, (UnitSpeechBubble.Position)position);
        }

        /// <summary>
        /// The speaker shows this sprite (its mood) instead of its own.
        /// </summary>
        public DialogMessage SetSpriteState(SkyAssetSprite sprite)
        {
            overrideSprite = sprite;
            return this;
        }

        /// <summary>
        /// Adds the text of a key after the texts set so far.
        /// </summary>
        public DialogMessage SetKey(StringParamLoc text)
        {
            return SetMessage(text, true);
        }

        /// <summary>
        /// The text shown, instead of those set so far, or after them when keepPrevious.
        /// </summary>
        public DialogMessage SetMessage(StringParamLoc text, bool keepPrevious = false)
        {
            List<FloatMessage.Message> list = new List<FloatMessage.Message>();
            if (keepPrevious && messages != null)
            {
                list.AddRange(messages);
            }
            list.Add(FloatMessage.ToMessage(text));
            messages = list.ToArray();
            return this;
        }
    }
}
