/*
 * Builds a quest's localized description from a key made from its quest type, with the target
 * highlighted in green. A null quest gives empty text.
 */
namespace Miraren.TravellersCafe.Model
{
    using Miraren.Util;
    using UnityEngine;

    public static class QuestExt
    {
        public static StringParamLoc GetDescription(Quest quest)
        {
            if (quest == null)
                return string.Empty;

            return new StringParamLoc($"Quest/{quest.questType}", new object[]
            {
                quest.target.ToRichTextColor(new Color(0.541f, 0.925f, 0.257f))
            });
        }
    }
}
