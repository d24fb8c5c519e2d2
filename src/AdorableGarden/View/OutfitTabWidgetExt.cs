/*
 * Manages the tab bar of gear slots. Each GearSlot maps to tab index (slot value − 1), each slot
 * widget is initialized the first time its tab is displayed, and the per-tab alert badges and lock
 * panels follow outfit and pet state. Initialize shows the hat tab and sets alerts and locks for
 * every tab. Later changes arrive through OnOutfitSlotUpdated, OnTabChanged and OnTabClick.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using echo17.EnhancedUI.EnhancedGrid;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitTabWidgetExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget)
        {
            if (tabWidget == null)
            {
                SkyDebug.LogError("[OutfitTabWidget].Initialize null tab widget");
                return;
            }

            // The IsInitialized guard keeps the hat widget from initializing twice in case showing
            // the tab already initialized it through OnTabChanged.
            int hatsTabIndex = OutfitSlotToTabIndex(GearSlot.Hat);
            tabWidget.tabWidget.SetTabDisplay(hatsTabIndex, true);
            OutfitSlotWidget hatsWidget = tabWidget.tabWidget.GetTabWidget(hatsTabIndex) as OutfitSlotWidget;
            if (hatsWidget != null && hatsWidget.IsInitialized == false)
            {
                hatsWidget.Initialize(game, gameView, TabIndexToGearSlot(hatsTabIndex));
            }

            int tabCount = tabWidget.tabWidget.GetTabCount();
            // Tab i maps to slot value i + 1, so anchorAlerts and lockPanels need one entry per
            // tab in that order.
            for (int i = 0; i < tabCount; i++)
            {
                GearSlot slot = TabIndexToGearSlot(i);
                UpdateAlert(game, gameView, tabWidget, slot);
                UpdateLock(game, gameView, tabWidget, slot);
            }
        }

        public static void OnOutfitSlotUpdated(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget, GearSlot slot)
        {
            int tabIndex = OutfitSlotToTabIndex(slot);
            OutfitSlotWidget scroller = tabWidget.tabWidget.GetTabWidget(tabIndex) as OutfitSlotWidget;
            // A tab that has never been shown has no data to refresh and builds its data on first
            // display; its alert badge is still updated.
            if (scroller.IsInitialized)
            {
                scroller.Refresh();
            }
            UpdateAlert(game, gameView, tabWidget, slot);
        }

        public static void SetTab(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget, GearSlot outfitSlot)
        {
            int tabIndex = OutfitSlotToTabIndex(outfitSlot);
            if (tabIndex != tabWidget.tabWidget.CurTabIndex)
            {
                tabWidget.tabWidget.SetTabDisplay(tabIndex, true);
            }
        }

        public static OutfitSlotWidget GetTab(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget, GearSlot outfitSlot)
        {
            int tabIndex = OutfitSlotToTabIndex(outfitSlot);
            return tabWidget.tabWidget.GetTabWidget(tabIndex) as OutfitSlotWidget;
        }

        public static GearSlot GetCurrentTabSlot(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget)
        {
            return TabIndexToGearSlot(tabWidget.tabWidget.CurTabIndex);
        }

        public static void OnTabChanged(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget, int tabIndex, bool isDisplay)
        {
            if (isDisplay)
            {
                OutfitSlotWidget widget = tabWidget.tabWidget.GetTabWidget(tabIndex) as OutfitSlotWidget;
                if (widget != null && widget.IsInitialized == false)
                {
                    widget.Initialize(game, gameView, TabIndexToGearSlot(tabIndex));
                }
            }
        }

        /// <summary>
        /// Only shows the locked message. Whether the pet tab can be selected is controlled by
        /// EnableTab and DisableTab in UpdateLock.
        /// </summary>
        public static void OnTabClick(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget, int tabIndex)
        {
            GearSlot slot = TabIndexToGearSlot(tabIndex);
            if (slot == GearSlot.Pet)
            {
                if (PetEventGardenAISubControllerExt.IsPetsUnlocked(game) == false)
                {
                    PetEventGardenAISubControllerExt.ShowPetsLockedMessage(game);
                }
            }
        }

        private static int OutfitSlotToTabIndex(GearSlot outfitSlot)
        {
            // Slot value 3 maps to tab 2; a slot with value 0 maps to -1 and has no tab.
            return (int)outfitSlot - 1;
        }

        private static GearSlot TabIndexToGearSlot(int tabIndex)
        {
            return (GearSlot)(tabIndex + 1);
        }

        /// <summary>
        /// The alert is on when any template of the slot, in any rarity except None, can level up.
        /// The search stops at the first match.
        /// </summary>
        private static void UpdateAlert(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget, GearSlot slot)
        {
            bool isAlert = false;
            foreach (GearRarity rarity in EnumUtil.GetValues<GearRarity>())
            {
                if (rarity == GearRarity.None)
                {
                    continue;
                }
                if (isAlert)
                {
                    break;
                }
                System.Collections.Generic.List<OutfitTemplate> templates = OutfitTemplate.GetOutfitTemplatesBySlotRarity(slot, rarity);
                if (templates == null)
                {
                    continue;
                }
                foreach (OutfitTemplate outfitTemplate in templates)
                {
                    if (game.outfitManager.IsCanLevelUp(outfitTemplate.templateId))
                    {
                        isAlert = true;
                        break;
                    }
                }
            }

            int tabIndex = OutfitSlotToTabIndex(slot);
            tabWidget.anchorAlerts[tabIndex].AddOrRemoveChild(isAlert);
        }

        /// <summary>
        /// The pet tab's lock panel and enabled state both follow IsPetsUnlocked. Every other tab
        /// simply hides its lock panel when it has one.
        /// </summary>
        private static void UpdateLock(BaseGame game, BaseGameView gameView, OutfitTabWidget tabWidget, GearSlot slot)
        {
            int tabIndex = OutfitSlotToTabIndex(slot);
            GameObject lockPanel = tabWidget.lockPanels[tabIndex];
            if (slot == GearSlot.Pet)
            {
                bool isPetsUnlocked = PetEventGardenAISubControllerExt.IsPetsUnlocked(game);
                lockPanel.SetActive(isPetsUnlocked == false);
                if (isPetsUnlocked)
                {
                    tabWidget.tabWidget.EnableTab(tabIndex);
                }
                else
                {
                    tabWidget.tabWidget.DisableTab(tabIndex);
                }
            }
            else
            {
                if (lockPanel != null)
                {
                    lockPanel.SetActive(false);
                }
            }
        }
    }
}
