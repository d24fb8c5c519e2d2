using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class UIResourceViewList
    {
        /// <summary>
        /// Shows the resource's current count on its counter in the list.
        /// </summary>
        public void RefreshResource(CoreGame game, CoreGameView gameView, SpecType specType) =>
            UIResourceViewListController.RefreshResource(game, gameView, this, specType);
    }
}
