using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The camp merchant's purchase orders, opened when the merchant is tapped.
    /// </summary>
    public class PurchaseOrdersView : UIOverlay
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
        }
    }
}
