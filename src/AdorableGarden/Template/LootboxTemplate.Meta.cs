using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    public partial class LootboxTemplate
    {
        /// <summary>
        /// The decor tag of the challenge house whose gacha this box is; None for other boxes.
        /// </summary>
        public HouseDecorTags houseTag;

    }
}
