/*
 * Adds a rarity filter over all gear templates.
 */
using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    public partial class GearTemplate
    {
        /// <summary>
        /// Every gear of the rarity.
        /// </summary>
        public static List<GearTemplate> GetGearTemplatesByRarity(GearRarity rarity)
        {
            // Builds a new list on each call, keeps the order of All, and returns an empty list
            // when no template matches.
            return All.Where(template => template.rarity == rarity).ToList();
        }
    }
}
