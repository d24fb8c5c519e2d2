/*
 * Lists the speaker expressions for the dialog.
 */
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The face or pose a speaker shows in a speech dialog.
    /// </summary>
    public enum DialogEmotions
    {
        /// <summary>
        /// None is the first member and so the value 0, which is also what a field that was never
        /// set holds.
        /// </summary>
        None,
        Default,
        CONCERNED,
        Confused,
        Cry,
        EXCITED,
        /// <summary>
        /// Members that differ only by case, such as Excited and EXCITED, are distinct values, so a
        /// name has to match its spelling exactly.
        /// </summary>
        Excited,
        FRUSTRATED,
        HAPPY,
        Happy,
        Laughing,
        MAD,
        NEUTRAL,
        NeckSore,
        Neutral,
        Normal,
        PLEASANT,
        Question,
        SHOCKED,
        SMUG,
        Sad,
        Shameful,
        Smile,
        Talk,
        Warning,
        Worried,
        WorriedNotForPlayer,
        diagonal_lines,
        disoriented,
        embarrassed,
        kiss,
        neutral,
        question,
        sad,
        satisfied,
        stance_idle,
        stance_ok,
        starry,
    }
}
