/*
 * Keeps a tabbed gear panel in step with the gear model, with one tab per gear slot. Each tab
 * holds a GearSlotWidget that is built lazily, the first time its tab is shown, either by
 * Initialize or by OnTabChanged. Gear model events (added, removed, equipped, levelled) are
 * resolved to a template slot, and only that slot's tab is refreshed. Slots and tab indices are
 * linked by a fixed offset of one.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    #region Initialize

    public static partial class GearTabWidgetExt
    {
        /// <summary>
        /// Shows the wand tab and builds its widget. A null tab widget is logged and ignored, so
        /// callers get no exception.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget)
        {
            if (tabWidget == null)
            {
                SkyDebug.LogError($"[{nameof(GearTabWidget)}].{nameof(Initialize)} null tab widget");
                return;
            }

            // The wand tab is always the starting tab, whatever tab was shown before.
            int tabIndex = GearTabWidgetExt.GearSlotToTabIndex(GearSlot.Wand);
            tabWidget.tabWidget.SetTabDisplay(tabIndex);
            GearSlotWidget gearSlotWidget = tabWidget.tabWidget.GetTabWidget(tabIndex) as GearSlotWidget;
            // The IsInitialized check stops a second Initialize when OnTabChanged has already
            // built this tab's widget.
            if (gearSlotWidget != null && !gearSlotWidget.IsInitialized)
            {
                gearSlotWidget.Initialize(game, gameView, TabIndexToGearSlot(tabIndex));
            }
        }
    }

    #endregion

    #region Event Handles

    public static partial class GearTabWidgetExt
    {
        /// <summary>
        /// Looks up the added gear by id to find its template slot. If no gear exists for that id,
        /// nothing is refreshed.
        /// </summary>
        public static void OnModelEventGearAdded(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, ModelEventGearAddedData eventData)
        {
            Gear gear = game.gearManager.GetGear(eventData.gid);
            if (gear != null)
            {
                GearTemplate template = GearTemplate.GetById(gear.templateId);
                OnGearChanged(game, gameView, tabWidget, template.slot);
            }
        }

        /// <summary>
        /// Refreshes every slot touched by the removed equipment, but each slot only once.
        /// </summary>
        public static void OnModelEventEquipementRemoved(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, ModelEventEquipementRemovedData eventData)
        {
            // Collects the slots already refreshed, so that two removed items in the same slot
            // cause a single Refresh.
            List<GearSlot> slots = new List<GearSlot>();
            foreach (Equipment gear in eventData.removed)
            {
                GearTemplate template = GearTemplate.GetById(gear.templateId);
                if (gear != null && slots.Contains(template.slot) == false)
                {
                    OnGearChanged(game, gameView, tabWidget, template.slot);
                    slots.Add(template.slot);
                }
            }
        }

        /// <summary>
        /// Prefers the template of the gear that was equipped before. When no gear exists for
        /// oldGid, it uses the newly equipped gear to find the slot.
        /// </summary>
        public static void OnModelEventGearEquipped(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, ModelEventGearEquippedData eventData)
        {
            Gear gear = game.gearManager.GetGear(eventData.oldGid);
            if (gear == null)
            {
                gear = game.gearManager.GetGear(eventData.newGid);
            }
            if (gear != null)
            {
                GearTemplate template = GearTemplate.GetById(gear.templateId);
                OnGearChanged(game, gameView, tabWidget, template.slot);
            }
        }

        /// <summary>
        /// A level-up changes stats shown in the slot's tab, so that tab is refreshed the same way
        /// as for an add.
        /// </summary>
        public static void OnModelEventGearLvlUp(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, ModelEventGearLvlUpData eventData)
        {
            Gear gear = game.gearManager.GetGear(eventData.gid);
            if (gear != null)
            {
                GearTemplate template = GearTemplate.GetById(gear.templateId);
                OnGearChanged(game, gameView, tabWidget, template.slot);
            }
        }
    }

    #endregion

    #region Privatness

    public static partial class GearTabWidgetExt
    {
        /// <summary>
        /// Switches to the slot's tab only when it is not already current, which avoids calling
        /// SetTabDisplay again.
        /// </summary>
        public static void SetTab(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, GearSlot gearSlot)
        {
            int tabIndex = GearSlotToTabIndex(gearSlot);
            if (tabIndex != tabWidget.tabWidget.CurTabIndex)
            {
                tabWidget.tabWidget.SetTabDisplay(tabIndex);
            }
        }

        /// <summary>
        /// Returns the slot's tab widget, or null when that tab does not hold a GearSlotWidget. The
        /// widget may still be uninitialized if its tab has never been shown.
        /// </summary>
        public static GearSlotWidget GetTab(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, GearSlot gearSlot)
        {
            int tabIndex = GearSlotToTabIndex(gearSlot);
            return tabWidget.tabWidget.GetTabWidget(tabIndex) as GearSlotWidget;
        }

        /// <summary>
        /// Turns the current tab index back into a slot through the same offset of one.
        /// </summary>
        public static GearSlot GetCurrentTabSlot(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget)
        {
            return TabIndexToGearSlot(tabWidget.tabWidget.CurTabIndex);
        }
    }

    #endregion

    #region Callbacks

    public static partial class GearTabWidgetExt
    {
        /// <summary>
        /// Tab-change callback: this is where widgets for tabs other than the wand are first built,
        /// when the user opens them. The isDisplay flag is not looked at.
        /// </summary>
        public static void OnTabChanged(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, int tabIndex, bool isDisplay)
        {
            GearSlotWidget gearSlotWidget = tabWidget.tabWidget.GetTabWidget(tabIndex) as GearSlotWidget;
            if (gearSlotWidget != null && !gearSlotWidget.IsInitialized)
            {
                gearSlotWidget.Initialize(game, gameView, TabIndexToGearSlot(tabIndex));
            }
        }
    }

    #endregion

    #region Helpers

    public static partial class GearTabWidgetExt
    {
        /// <summary>
        /// Refreshes only a widget that has already been initialized. A tab that was never shown is
        /// built fresh from the model on its first display, so it needs no refresh.
        /// </summary>
        private static void OnGearChanged(GardenGame game, GardenGameView gameView, GearTabWidget tabWidget, GearSlot gearSlot)
        {
            int tabIndex = GearSlotToTabIndex(gearSlot);
            GearSlotWidget gearSlotWidget = tabWidget.tabWidget.GetTabWidget(tabIndex) as GearSlotWidget;
            if (gearSlotWidget.IsInitialized)
            {
                gearSlotWidget.Refresh();
            }
        }

        /// <summary>
        /// Slot enum values sit one above the zero-based tab indices. For example, a slot with
        /// value 3 maps to tab 2.
        /// </summary>
        private static int GearSlotToTabIndex(GearSlot gearSlot)
        {
            return (int)gearSlot - 1;
        }

        /// <summary>
        /// The inverse of GearSlotToTabIndex: tab 2 maps back to slot value 3, so the two always
        /// round-trip.
        /// </summary>
        private static GearSlot TabIndexToGearSlot(int tabIndex)
        {
            return (GearSlot)(tabIndex+1);
        }
    }

    #endregion
}
