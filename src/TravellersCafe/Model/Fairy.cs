using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A fairy the player has collected, at its level.
    /// </summary>
    public class Fairy
    {
        public string fairyId;
        public int lvl = 1;

        public Fairy(string fairyId)
        {
            this.fairyId = fairyId;
        }
    }

    /// <summary>
    /// The fairy roster: the fairies collected and the shards held for each fairy id.
    /// </summary>
    public class FairyManager
    {
        public Dictionary<string, int> shards = new Dictionary<string, int>();
        Dictionary<string, Fairy> fairies = new Dictionary<string, Fairy>();

        public Fairy GetFairy(string fairyId)
        {
            if (fairyId == null)
            {
                return null;
            }
            fairies.TryGetValue(fairyId, out Fairy fairy);
            return fairy;
        }

        public bool IsFairyUnlocked(string fairyId)
        {
            return GetFairy(fairyId) != null;
        }

        /// <summary>
        /// Collects fairyId at level 1; a fairy already collected stays as it is.
        /// </summary>
        public Fairy UnlockFairy(string fairyId)
        {
            if (!fairies.TryGetValue(fairyId, out Fairy fairy))
            {
                fairy = new Fairy(fairyId);
                fairies.Add(fairyId, fairy);
            }
            return fairy;
        }
    }
}
