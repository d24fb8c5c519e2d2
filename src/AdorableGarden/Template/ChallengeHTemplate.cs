using System.Linq;
using Miraren.Util;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A challenge house: the themes (tags) a challenge on it can ask for, the unit that comes with
    /// each theme, and the decor the house starts with (which the player does not own).
    /// </summary>
    public class ChallengeHTemplate : HouseTemplate
    {
        public HouseDecorTags[] possibleTags = new HouseDecorTags[0];
        /// <summary>
        /// The unit per theme, by tag index; an empty entry means no unit for that theme.
        /// </summary>
        public string[] tagUnitIds = new string[0];
        public StringIntPair[] defaultChallengeDecors = new StringIntPair[0];

        /// <summary>
        /// How many of the decor the house starts with; 0 when none.
        /// </summary>
        public int CountDefaultChallengeDecor(string decorTemplateId)
        {
            return defaultChallengeDecors?.Where(pair => pair.key == decorTemplateId).Sum(pair => pair.value) ?? 0;
        }
    }
}
