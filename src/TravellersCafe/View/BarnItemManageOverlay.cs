/*
 * The sanctuary barn overlay holds the count texts, their normal and full colours, the item list
 * and the sell panel. It passes selection and barn-update events to
 * BarnItemManageOverlayController with the stored game and game view. Initialize must run before
 * any event arrives, because the handlers forward the stored Game and GameView.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The sanctuary barn: the items it holds, how full it is, and selling.
    /// </summary>
    public partial class BarnItemManageOverlay : UIOverlay
    {
        public UITextInt curCountText;
        /// <summary>
        /// Colour for the current count when the barn is full; normalCountColor is used otherwise.
        /// </summary>
        public Color fullCountColor;
        public BarnItemSellView itemSellView;
        public UITextInt maxCountText;
        public Color normalCountColor;
        public BarnItemMenuScroller scroller;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            BarnItemManageOverlayController.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Forwards the index, id and on-screen rect of the chosen item, so the controller can
        /// place the sell view next to it.
        /// </summary>
        public void OnBarnItemSelected(int barnItemIndex, string barnItemId, RectTransform rect) => BarnItemManageOverlayController.OnBarnItemSelected(Game, GameView, this, barnItemIndex, barnItemId, rect);
        public void OnModelEventBarnItemUpdated(ModelEventBarnItemUpdatedData eventData) => BarnItemManageOverlayController.OnModelEventBarnItemUpdated(Game, GameView, this, eventData);
    }
}
