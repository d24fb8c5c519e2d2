/*
 * Adds the Position enum that places a unit's speech bubble relative to the speaker.
 */
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The speech bubble a unit talks in; Position is where it sits against the speaker.
    /// </summary>
    public partial class UnitSpeechBubble : SpeechBubble
    {
        public enum Position
        {
            Left = 0,
            Right = 1,
            /// <summary>
            /// Top counts on from Right, so it is 2 and TimeBoneCorner is 23. Inserting a member
            /// shifts every value after it, which changes what stored values mean.
            /// </summary>
            Top,
            Bottom,
            Center,
            Above,
            Below,
            AboveLocal,
            BelowLocal,
            TOP_LEFT,
            TOP_RIGHT,
            ABOVE_LEFT,
            ABOVE_RIGHT,
            BottomLeft,
            CenterLeft,
            CenterRight,
            BubbleLeftUnitLeft,
            BubbleRightUnitRight,
            PosBottomLeft,
            PosBottomRight,
            METER_LEFT,
            METER_RIGHT,
            MW,
            TimeBoneCorner,
            /// <summary>
            /// These capitalised names are aliases with the same values, so Left and LEFT compare
            /// equal.
            /// </summary>
            LEFT = Left,
            RIGHT = Right,
            TOP = Top,
            BOTTOM = Bottom,
            CENTER = Center,
        }
    }
}
