using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One tab of the outfit customize view: the outfit grid of its slot, refreshed when shown
    /// if it went stale while hidden.
    /// </summary>
    public class OutfitSlotWidget : UIWidget
    {
        public OutfitScroller scroller;
        public bool IsInitialized;
        public bool IsNeedRefresh;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, GearSlot outfitSlot)
        {
            this.game = game;
            this.gameView = gameView;
            OutfitSlotWidgetExt.Initialize(game, gameView, this, outfitSlot);
        }

        public void Refresh() => OutfitSlotWidgetExt.Refresh(game, gameView, this);
        public void OnDisplay() => OutfitSlotWidgetExt.OnDisplay(game, gameView, this);

        void OnEnable()
        {
            if (IsInitialized)
            {
                OnDisplay();
            }
        }
    }
}
