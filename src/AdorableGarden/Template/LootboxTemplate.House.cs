using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    public partial class LootboxTemplate
    {
        /// <summary>
        /// The decor loot box of the house tag (the challenge prize draw's), or null.
        /// </summary>
        public static DecorLootboxTemplate GetLootboxTemplateByHouseTag(HouseDecorTags tag)
        {
            return All.OfType<DecorLootboxTemplate>().FirstOrDefault(template => template.tag == tag);
        }
    }

    /// <summary>
    /// A loot box of house decor carrying a tag (tag): its rolls are decor of that tag.
    /// </summary>
    public class DecorLootboxTemplate : LootboxTemplate
    {
        public HouseDecorTags tag;
    }
}
