using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class UIDailyDecorShopStoreView
    {
        /// <summary>
        /// The house category whose decor the store shows.
        /// </summary>
        public HouseCategory HouseCategory { get; set; }

        /// <summary>
        /// The overlay's entry when it opens: the store serves one house category.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory)
        {
            HouseCategory = houseCategory;
            Initialize(game, gameView);
        }
    }
}
