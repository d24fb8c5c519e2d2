/*
 * Keeps the player's perks keyed by template id, and GetOrAddPerk creates missing entries so that
 * its callers always get a perk back.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The perks the player holds, by template id.
    /// </summary>
    public class PerksManager
    {
        public Dictionary<string, Perk> perks = new Dictionary<string, Perk>();

        public Perk GetPerk(string perkId)
        {
            Perk perk;
            // Checking for null first avoids the exception a Dictionary lookup throws on a null
            // key.
            return perkId != null && perks.TryGetValue(perkId, out perk) ? perk : null;
        }

        public Perk GetOrAddPerk(string perkId)
        {
            Perk perk = GetPerk(perkId);
            if (perk == null)
            {
                // New perks start HIDDEN at level -1. A null id counts as missing in GetPerk and
                // then reaches Add, which throws.
                perk = new Perk { templateId = perkId, status = PerkStatus.HIDDEN, lvl = -1 };
                perks.Add(perkId, perk);
            }
            return perk;
        }
    }
}
