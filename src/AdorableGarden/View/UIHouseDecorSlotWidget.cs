using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The sliding panel that holds a house's decor scroller; a decor click in the scroller goes
    /// to onDecorClick.
    /// </summary>
    public partial class UIHouseDecorSlotWidget : UIWidget
    {
        public UIHouseDecorScroller scroller;
        public Action<string> onDecorClick;

        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory, HouseDecorType decorType)
        {
            scroller.onDecorClick = decorId => onDecorClick?.Invoke(decorId);
            scroller.Initialize(game, gameView, houseCategory, decorType, false, false);
        }

        public void Refresh() => scroller.Refresh();

        public void RefreshAlerts() => scroller.RefreshAlerts();

        public void Unload()
        {
            onDecorClick = null;
            scroller.onDecorClick = null;
        }
    }
}
