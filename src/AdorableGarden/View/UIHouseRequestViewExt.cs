using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Switches the request panel between picking an order and decorating the order in progress.
    /// </summary>
    public static class UIHouseRequestViewExt
    {
        private const string ViewDisplayId = "UIHouseRequestViewExt.Open";

        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseRequestView requestView)
        {
            // Stops any initialization already running, so two coroutines never add or unload the
            // same child views.
            requestView.StopAllCoroutines();
            // -1 means no option was just picked, so every option plays its normal animation.
            requestView.InitializeCoroutine = requestView.StartCoroutine(PlayInitialization(game, gameView, requestView, -1));
        }

        public static void OnViewDisplayChanged(HouseGame game, HouseGameView gameView, UIHouseRequestView requestView, bool isDisplay)
        {

        }

        public static void OnDisplayChanged(HouseGame game, HouseGameView gameView, UIHouseRequestView requestView, bool isDisplay)
        {
            // Either child view may be absent depending on whether an order exists.
            requestView.HouseSelectView?.OnViewDisplayChanged(isDisplay);
            requestView.DecorSelectView?.OnViewDisplayChanged(isDisplay);
        }

        public static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView,
            UIHouseRequestView requestView)
        {
            requestView.DecorSelectView?.OnHouseDecorEditEnd();
        }

        public static void OnModelEventHouseChanged(HouseGame game, HouseGameView gameView, UIHouseRequestView requestView, ModelEventHouseChangedData eventData)
        {
            // Only changes to the request house rebuild this panel.
            if (eventData.houseType != HouseType.Request)
                return;
            
            OnInitialize(game, gameView, requestView);
        }

        public static void OnModelEventHouseOptionsChanged(HouseGame game, HouseGameView gameView, UIHouseRequestView requestView, ModelEventHouseOptionsChangedData eventData)
        {
            requestView.StopAllCoroutines();
            

            // Check if the new house option is picked. If yes we pass it to initialization
            // to skip the animation for it.
            int selectedOptionIndex = -1;
            // Old options present and new ones null means the options were just used up. The index
            // of the chosen template lets that option skip its close animation. If no match is
            // found, the index stays -1.
            if (eventData.oldHouseOptions != null && eventData.newHouseOptions == null 
                && game.houseManager.GetHouse(HouseType.Request) != null)
            {
                House requestHouse = game.houseManager.GetHouse(HouseType.Request);
                for (int i = 0; i < eventData.oldHouseOptions.Length; i ++)
                {
                    if (eventData.oldHouseOptions[i] == requestHouse.houseTemplateId)
                    {
                        selectedOptionIndex = i;
                        break;
                    }
                }
            }
            
            requestView.InitializeCoroutine = requestView.StartCoroutine(PlayInitialization(game, gameView, requestView, selectedOptionIndex));
        }

        private static IEnumerator PlayInitialization(HouseGame game, HouseGameView gameView, UIHouseRequestView requestView, 
            int selectedOptionIndex)
        {
            // Hidden first, and shown again only when there is neither an order nor options to
            // choose from.
            requestView.noContentPanel.SetActive(false);
            
            var houseType = gameView.GetCurHouseTypeByCategory(requestView.HouseCategory);
            
            // If there is no craft progress then we display the seletion views to select the order.
            // Because request house only allow 0 or 1 order at a time.
            if (game.houseManager.GetHouse(houseType) == null)
            {
                // Remove the previously created decor selection view
                if (requestView.DecorSelectView != null)
                {
                    requestView.anchorDecorSelectView.Unload();
                    requestView.DecorSelectView = null;
                }

                // Display possible request in selection view
                if (game.houseManager.houseOptions != null)
                {
                    // AddOrGetChild may return an existing view. The handler is reset before
                    // subscribing so repeated initialization does not stack handlers.
                    requestView.HouseSelectView = requestView.anchorHouseSelectView.AddOrGetChild<UIHouseSelectView>();
                    requestView.HouseSelectView.Initialize(game, gameView, houseType.category);
                    requestView.HouseSelectView.onHouseSelected = null;
                    requestView.HouseSelectView.onHouseSelected += OnHouseSelected;
                    void OnHouseSelected(string houseTemplateId)
                    {
                        UIHouseRequestViewExt.OnHouseSelected(game, gameView, houseTemplateId);
                    }                
                }
                else
                {
                    // This scenario is for pick a house with the coin :) it need to play animation and actually remove all model and view
                    yield return HideHouseSelectView(requestView, selectedOptionIndex);
                    // Shown only after the close animation has finished.
                    requestView.noContentPanel.SetActive(true);
                }
            }
            else
            {
                // remove the house selection
                yield return HideHouseSelectView(requestView, selectedOptionIndex);

                // Replace with decor selection view to select the decor on current order.
                requestView.DecorSelectView = requestView.anchorDecorSelectView.AddOrGetChild<UIHouseRequestDecorSelectView>();
                requestView.DecorSelectView.Initialize(game, gameView, houseType.category);
                // Both edit callbacks are reset before subscribing for the same reason as the
                // selection handler.
                requestView.DecorSelectView.onEditStartRequested = null;
                requestView.DecorSelectView.onEditStartRequested += requestView.RequestEditStart;
                requestView.DecorSelectView.onEditEndRequested = null;
                requestView.DecorSelectView.onEditEndRequested += requestView.RequestEditEnd;
                // Displayed only after its callbacks are wired.
                requestView.DecorSelectView.widget.Display();
            }

            // Reached only when the coroutine runs to the end. A stopped coroutine leaves its
            // handle in place.
            requestView.InitializeCoroutine = null;
        }

        /// <summary>
        /// Listener for house selection view.
        /// When selection done, reinitialize the request view to move to decoration selection view.
        /// </summary>
        private static void OnHouseSelected(HouseGame game, HouseGameView gameView, string houseTemplateId)
        {
            // The choice is only raised as a view event. This method changes no model or view
            // itself.
            gameView.ViewEventHouseChosen?.Invoke(EventDataPool.instance.GetViewEventHouseChosenData(houseTemplateId));
        }

        /// <summary>
        /// Predefined starter orders, once it is used, the array in house manager is set to null.
        /// This method plays the animation to hide the previous selection view.
        /// </summary>
        private static IEnumerator HideHouseSelectView(UIHouseRequestView requestView, int selectedOptionIndex)
        {
            // Does nothing when no selection view is open. Unloading waits for the close animation
            // so it is not cut short.
            if (requestView.HouseSelectView != null)
            {
                requestView.HouseSelectView.CloseView(selectedOptionIndex);
                yield return requestView.HouseSelectView.WaitForViewCloseDone();
                requestView.anchorHouseSelectView.Unload();
                requestView.HouseSelectView = null;
            }
        }
    }
}
