/*
 * Links the resource list to UIResourceViewListController. The game and view from Initialize go
 * with every refresh, add and remove by spec type.
 */
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Joins UIResourceViewListController to the list.
    /// </summary>
    public partial class UIResourceViewList
    {
        CoreGame game;
        CoreGameView gameView;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIResourceViewListController.OnInitialize(game, gameView, this);
        }

        public void RefreshResource(SpecType specType) => UIResourceViewListController.RefreshResource(game, gameView, this, specType);

        /// <summary>
        /// Returns the counter view the controller made for the spec type; widthFactor is passed on
        /// unchanged.
        /// </summary>
        public UIResourceView AddResourceView(SpecType specType, float widthFactor) =>
            UIResourceViewListController.AddResourceView(game, gameView, this, specType, widthFactor);

        public void RemoveResourceView(SpecType specType) => UIResourceViewListController.RemoveResourceView(game, gameView, this, specType);

        /// <summary>
        /// Destroying the list hands it to the controller's unload.
        /// </summary>
        void OnDestroy() => UIResourceViewListController.OnUnload(this);
    }
}
