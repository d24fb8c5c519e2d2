/*
 * Runs the gear customize view's tab strip. Initialize subscribes to the tab widget's change
 * callback and passes setup to GearTabWidgetExt. Gear model events, tab switching and slot lookups
 * all go to that same Ext class with the stored game and view.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The gear customize view's tabs, one GearSlotWidget a gear slot.
    /// </summary>
    public class GearTabWidget : MonoBehaviour
    {
        public UITabWidget tabWidget;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Removing before adding leaves one callback even if Initialize runs again.
            tabWidget.onTabChanged -= OnTabChanged;
            tabWidget.onTabChanged += OnTabChanged;
            GearTabWidgetExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Tab changes from the UI always pass isDisplay true. Code can call the public
        /// two-argument overload with false to change tab without that display step.
        /// </summary>
        void OnTabChanged(int tabIndex) => OnTabChanged(tabIndex, true);

        /// <summary>
        /// These handlers are public and not subscribed here. They run only when another object,
        /// such as the customize view, calls them.
        /// </summary>
        public void OnModelEventGearAdded(ModelEventGearAddedData eventData) => GearTabWidgetExt.OnModelEventGearAdded(game, gameView, this, eventData);
        public void OnModelEventEquipementRemoved(ModelEventEquipementRemovedData eventData) => GearTabWidgetExt.OnModelEventEquipementRemoved(game, gameView, this, eventData);
        public void OnModelEventGearEquipped(ModelEventGearEquippedData eventData) => GearTabWidgetExt.OnModelEventGearEquipped(game, gameView, this, eventData);
        public void OnModelEventGearLvlUp(ModelEventGearLvlUpData eventData) => GearTabWidgetExt.OnModelEventGearLvlUp(game, gameView, this, eventData);
        public void SetTab(GearSlot gearSlot) => GearTabWidgetExt.SetTab(game, gameView, this, gearSlot);
        public GearSlotWidget GetTab(GearSlot gearSlot) => GearTabWidgetExt.GetTab(game, gameView, this, gearSlot);
        /// <summary>
        /// The current tab is reported as a GearSlot rather than an index, and SetTab and GetTab
        /// likewise take a slot.
        /// </summary>
        public GearSlot GetCurrentTabSlot() => GearTabWidgetExt.GetCurrentTabSlot(game, gameView, this);
        public void OnTabChanged(int tabIndex, bool isDisplay) => GearTabWidgetExt.OnTabChanged(game, gameView, this, tabIndex, isDisplay);
    }
}
