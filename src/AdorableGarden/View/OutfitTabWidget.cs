/*
 * Controls the tab strip for the outfit slots. Initialize stores the game and game view, rebinds
 * the tab widget's change event, and then hands setup to OutfitTabWidgetExt. A tab change from the
 * widget is forwarded as a displayed change, and slot lookups, tab setting and clicks all go to
 * OutfitTabWidgetExt with the stored state.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The outfit customize view's tabs, one OutfitSlotWidget a slot, each with its alert and lock
    /// panel.
    /// </summary>
    public partial class OutfitTabWidget : MonoBehaviour
    {
        public UITabWidget tabWidget;
        public UIAnchor[] anchorAlerts;
        public GameObject[] lockPanels;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Removing the handler before adding it keeps one binding when Initialize is called
            // again.
            tabWidget.onTabChanged -= OnTabChanged;
            tabWidget.onTabChanged += OnTabChanged;
            OutfitTabWidgetExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// The widget's event carries only the index, so this adapter supplies isDisplay as true.
        /// </summary>
        void OnTabChanged(int tabIndex) => OnTabChanged(tabIndex, true);

        public void OnOutfitSlotUpdated(GearSlot slot) => OutfitTabWidgetExt.OnOutfitSlotUpdated(game, gameView, this, slot);
        public void SetTab(GearSlot outfitSlot) => OutfitTabWidgetExt.SetTab(game, gameView, this, outfitSlot);
        public OutfitSlotWidget GetTab(GearSlot outfitSlot) => OutfitTabWidgetExt.GetTab(game, gameView, this, outfitSlot);
        public GearSlot GetCurrentTabSlot() => OutfitTabWidgetExt.GetCurrentTabSlot(game, gameView, this);
        public void OnTabChanged(int tabIndex, bool isDisplay) => OutfitTabWidgetExt.OnTabChanged(game, gameView, this, tabIndex, isDisplay);
        public void OnTabClick(int tabIndex) => OutfitTabWidgetExt.OnTabClick(game, gameView, this, tabIndex);
    }
}
