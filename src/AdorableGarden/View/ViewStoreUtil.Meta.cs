using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.View
{
    public static partial class ViewStoreUtil
    {
        /// <summary>
        /// Opens the offer's popup and, unless the caller reports it itself, tells the model the
        /// offer was shown.
        /// </summary>
        public static StoreOfferPopupView OpenPopupView(BaseGame game, BaseGameView gameView, SkySpecialOffer offer, bool isLastChance = false, bool isInvokeShownEvent = true)
        {
            StoreOfferPopupView popupView = OpenPopupView(game, gameView, offer, isLastChance);
            if (popupView != null && isInvokeShownEvent)
            {
                game.ModelEventOfferShown?.Invoke(EventDataPool.instance.GetModelEventOfferShownData(offer.id));
            }
            return popupView;
        }
    }
}
