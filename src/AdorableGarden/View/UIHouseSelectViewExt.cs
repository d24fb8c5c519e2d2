/*
 * Controls the panel that offers house choices from houseManager.houseOptions, one widget per
 * option. OnInitialize shows and fills a widget for each option and hides the widgets left over,
 * and a pick forwards the template id to the view's onHouseSelected. The display animation plays
 * and select buttons are enabled when the view is displayed while the house type is Request, or
 * when the category switches to House. CloseView plays the hide animation with the chosen index
 * and disables the select buttons. WaitForViewCloseDone lets a coroutine wait for the hidden
 * state.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.EventsData;
using Miraren.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseSelectViewExt
    {

        // ================================================================
        // COMPOSITION
        public static void OnInitialize(Model.HouseGame game, HouseGameView gameView, UIHouseSelectView selectView)
        {
            string[] houseOptions = game.houseManager.houseOptions;
            // Too few options is logged but not fatal. For example, with 2 options and 3 widgets
            // an error is logged, widgets 0 and 1 are filled, and widget 2 is hidden.
            if (houseOptions == null || houseOptions.Length < selectView.selectWidgets.Length)
            {
                SkyDebug.LogError("[UIHouseSelectView] Not enough select widgets for house choices");
            }

            for (int i = 0; i < selectView.selectWidgets.Length; i++)
            {
                UIHouseSelectWidget selectWidget = selectView.selectWidgets[i];
                if (selectWidget != null)
                {
                    if (houseOptions != null && i < houseOptions.Length)
                    {
                        selectWidget.gameObject.SetActive(true);
                        selectWidget.Initialize(game, gameView, houseOptions[i]);
                        // Clearing before subscribing stops a repeated initialize from stacking
                        // handlers.
                        selectWidget.onHouseSelected = null;
                        selectWidget.onHouseSelected += ((string houseId) => OnHouseSelected(selectView, houseId));
                    }
                    else
                    {
                        selectWidget.gameObject.SetActive(false);
                    }
                }
            }
        }

        public static void OnUnload(Model.HouseGame game, HouseGameView gameView, UIHouseSelectView selectView)
        {
            // NOTE: We should not change the game model when the view is unloaded because
            // the model may be unloaded already.
            if (selectView.selectWidgets != null)
            {
                foreach (UIHouseSelectWidget selectWidget in selectView.selectWidgets)
                {
                    if (selectWidget != null)
                    {
                        // Handlers are dropped before Unload, so an unloaded widget cannot call
                        // back into this view.
                        selectWidget.onHouseSelected = null;
                        selectWidget.Unload();
                    }
                }
            }
        }

        // ================================================================
        // UI ACTIONS
        public static void CloseView(UIHouseSelectView selectView, int selectedIndex)
        {
            // SelectIndex is set before the Hide trigger so the animator already has the chosen
            // index when the transition starts.
            selectView.anim.SetFloat("SelectIndex", (float)selectedIndex);
            selectView.anim.SetTrigger("Hide");

            // Disabling every select button means no further pick can be made while the hide
            // animation plays.
            foreach (UIHouseSelectWidget selectWidget in selectView.selectWidgets)
            {
                if (selectWidget != null)
                {
                    UIHouseSelectWidgetExt.OnClose(selectWidget);
                }
            }
        }

        public static IEnumerator WaitForViewCloseDone(UIHouseSelectView selectView)
        {
            // Yields the ViewAnimUtil wait for the animator state tagged IsHidden.
            yield return ViewAnimUtil.WaitForAnimStateTag(selectView.anim, "IsHidden");
        }

        // ================================================================
        // INPUT EVENTS
        public static void OnViewDisplayChanged(Model.HouseGame game, HouseGameView gameView, UIHouseSelectView selectView, bool isDisplay)
        {
            if (isDisplay)
            {
                // The display only reacts when the current house type is Request; hiding, or
                // displaying for any other type, does nothing here.
                if (gameView.GetHouseType() == Model.HouseType.Request)
                {
                    selectView.anim.SetTrigger("Display");
                    foreach (UIHouseSelectWidget selectWidget in selectView.selectWidgets)
                    {
                        if (selectWidget != null)
                        {
                            UIHouseSelectWidgetExt.OnOpen(selectWidget);
                        }
                    }
                }
            }
        }

        public static void OnViewEventHouseDisplayCategoryChanged(Model.HouseGame game, HouseGameView gameView,
            UIHouseSelectView selectView, ViewEventHouseDisplayCategoryChangedData eventData)
        {
            // Switching to the House category reopens the panel; switching to any other category
            // has no effect.
            if(eventData.newCategory == Model.HouseCategory.House)
            {
                selectView.anim.SetTrigger("Display");
                foreach (UIHouseSelectWidget selectWidget in selectView.selectWidgets)
                {
                    if (selectWidget != null)
                    {
                        UIHouseSelectWidgetExt.OnOpen(selectWidget);
                    }
                }
            }
        }

        private static void OnHouseSelected(UIHouseSelectView selectView, string houseTemplateId)
        {
            selectView.onHouseSelected?.Invoke(houseTemplateId);
        }
    }
}
