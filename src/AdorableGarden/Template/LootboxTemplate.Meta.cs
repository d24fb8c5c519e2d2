using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    public partial class LootboxTemplate
    {
        /// <summary>
        /// The decor tag of the challenge house whose gacha this box is; None for other boxes.
        /// </summary>
        public HouseDecorTags houseTag;

        /// <summary>
        /// The gacha box of the challenge houses with this decor tag, or null.
        /// </summary>
        public static LootboxTemplate GetLootboxTemplateByHouseTag(HouseDecorTags tag)
        {
            return All.FirstOrDefault(template => template.houseTag == tag);
        }
    }
}
