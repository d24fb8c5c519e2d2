/*
 * Shows or hides the popup offer notification on the HUD when the popup offer set changes. The
 * notification is shown only for an unexpired set that has a purchasable offer and a popup-type
 * offer controller. It waits until no overlay is in front, then fills the HUD anchor with the
 * controller's notification prefab and wires its click to open the offer overlay. In every other
 * case the anchor is hidden and its child removed.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventPopupOfferUpdatedViewHandler : ModelEventViewHandler
    {
        public ModelEventPopupOfferUpdatedViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventPopupOfferUpdatedData myEventData = eventData as ModelEventPopupOfferUpdatedData;

            //Check if can notify popup offer
            SkyOfferPopupController offerPopupController = null;

            // A null set, an expired set, or a set with nothing purchasable turns the notification
            // off.
            bool isNotifyPopupOffer = true;
            if(myEventData.newOfferSet == null || myEventData.newOfferSet.IsExpired() || !myEventData.newOfferSet.IsHasPurchasableOffer())
            {
                isNotifyPopupOffer = false;
            }
            else
            {
                // The as-cast gives null when the controller for this offer id is not a popup
                // controller, which also turns the notification off.
                offerPopupController = SkyOfferController.GetControllerByOfferId(myEventData.newOfferSet.id) as SkyOfferPopupController;
                if (offerPopupController == null)
                    isNotifyPopupOffer = false;
            }

            HeadsUpDisplaySubView hudView = coreGameView.GetSubView<HeadsUpDisplaySubView>();
            // The front-overlay wait happens only on the show path; hiding is applied at once.
            if (isNotifyPopupOffer)
            {
                //wait for UnitInfoView overlay to close if any
                while (UIOverlayController.instance.GetFrontOverlay() != null) { yield return null; }

                hudView.anchorOfferPopupNotify.gameObject.SetActive(true);
                hudView.anchorOfferPopupNotify.SetPrefab(offerPopupController.GetNotificationViewPrefab());
                HudNotificationView viewChildPopupOffer = hudView.anchorOfferPopupNotify.AddOrGetChild<HudNotificationView>();
                // The view gets the offer id and the offer end as Unix seconds.
                viewChildPopupOffer.Initialize(coreGame, coreGameView, myEventData.newOfferSet.id, myEventData.newOfferSet.end.ToUnixTimeSeconds());
                // The click listener is one static method that reads the latest offer data, so
                // removing it first keeps a single listener on the view.
                s_notifyHandler = this;
                s_notifyGame = coreGame;
                s_notifyGameView = coreGameView;
                s_notifyEventData = myEventData;
                viewChildPopupOffer.onButtonClick -= OnNotifyViewClicked;
                viewChildPopupOffer.onButtonClick += OnNotifyViewClicked;
            }
            else
            {
                // Hiding also removes the child, so the next show builds the view from the current
                // controller's prefab.
                hudView.anchorOfferPopupNotify.gameObject.SetActive(false);
                hudView.anchorOfferPopupNotify.RemoveChild();
            }

            yield break;
        }

        /// <summary>
        /// Static fields are shared by all instances, so the latest shown notification overwrites
        /// them and a click always opens the offer from the most recent event.
        /// </summary>
        static ModelEventPopupOfferUpdatedViewHandler s_notifyHandler;
        static CoreGame s_notifyGame;
        static CoreGameView s_notifyGameView;
        static ModelEventPopupOfferUpdatedData s_notifyEventData;

        /// <summary>
        /// Static so the same delegate can be removed and re-added; it forwards to the stored
        /// handler with the stored game and event data.
        /// </summary>
        private static void OnNotifyViewClicked()
        {
            s_notifyHandler.OnNotifyViewButtonClick(s_notifyGame, s_notifyGameView, s_notifyEventData);
        }

        void OnNotifyViewButtonClick(CoreGame game, CoreGameView gameView, ModelEventPopupOfferUpdatedData eventData)
        {
            // Opens the offer overlay for the offer set carried by the stored event.
            SkyOfferPopupOverlayController.OpenOverlay(game, gameView, eventData.newOfferSet);
        }
    }
}
