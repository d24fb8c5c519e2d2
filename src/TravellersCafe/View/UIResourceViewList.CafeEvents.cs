using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class UIResourceViewList
    {
        /// <summary>
        /// As AddResourceView(specType, widthFactor), for a list on a dialog that was not initialized with the game.
        /// </summary>
        public UIResourceView AddResourceView(CoreGame game, CoreGameView gameView, SpecType specType, float widthFactor) =>
            UIResourceViewListController.AddResourceView(game, gameView, this, specType, widthFactor);
    }
}
