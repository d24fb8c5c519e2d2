using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// A request from any of the three views to change the game view shows the view it names (the
        /// garden; the house with its rooms and edit mode; the yard with its field) and hides the others; the
        /// house, shown or hidden, shows or hides its houses and their screens.
        /// </summary>
        void ConnectGameViewStateChanges()
        {
            foreach (BaseGameView view in new BaseGameView[] { context.View, yardContext.View, houseContext.View })
            {
                view.ViewEventGameViewStateChangeRequested += eventData => ShowGameView(eventData.state);
            }
        }

        void ShowGameView(GameViewState state)
        {
            BaseGameView shown = state == GameViewState.Garden ? context.View
                : state == GameViewState.YardView || state == GameViewState.Field ? yardContext.View
                : state == GameViewState.House || state == GameViewState.Room || state == GameViewState.EditMode ? houseContext.View
                : null;
            if (shown == null)
            {
                return;
            }
            bool wasHouseDisplayed = houseContext.View.IsViewDisplayed;
            foreach (BaseGameView view in new BaseGameView[] { context.View, yardContext.View, houseContext.View })
            {
                view.IsViewDisplayed = view == shown;
            }
            if (houseContext.View.IsViewDisplayed != wasHouseDisplayed)
            {
                houseContext.View.OnViewDisplayChanged(houseContext.View.IsViewDisplayed);
                houseContext.View.GetSubView<HouseSubView>().OnViewDisplayChanged(houseContext.View.IsViewDisplayed);
            }
        }
    }
}
