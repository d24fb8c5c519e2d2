/*
 * Decides whether a live-event pop-up offer may be generated, and keeps its purchase count and
 * generation marker in the live event manager's data store. Subclasses supply the event type and
 * the offer id. IsCanGenerate runs its guards in order and rejects on the first failure, ending
 * with a check that server time lies inside the window given by the event type's controller.
 * OnOfferPurchased bumps a stored counter, and UpdatePurchaseCount copies that counter onto every
 * offer of a set. Store keys join the class name and the offer id, so subclasses returning the
 * same id share state.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public abstract class SkyOfferEventPopupController : SkyOfferPopupController
    {
        public abstract LiveEventType GetSupportedEventType();

        public override bool IsShowFinalPopupToClear(CoreGame game)
        {
            // True only when a season is loaded and its event type is the one this subclass
            // supports; a null season gives false.
            if (game.liveEventManager.liveEventSeasonData != null && game.liveEventManager.liveEventSeasonData.eventType == GetSupportedEventType())
            {
                return true;
            }
            return false;
        }

        public override bool IsCanGenerate(CoreGame game)
        {
            // is already generated
            if (game.generalStoreManager.popupOffer != null && game.generalStoreManager.popupOffer.id == GetOfferId())
            {
                return false;
            }

            // is in Tutorial mode
            if (game.IsTutorialCompleted(CoreGameSettings.GetSettings().lastBasicTutorialId) == false)
            {
                return false;
            }

            // not current event type
            if (game.liveEventManager.liveEventSeasonData == null || game.liveEventManager.liveEventSeasonData.IsActive() == false ||
                game.liveEventManager.liveEventSeasonData.eventType != GetSupportedEventType())
            {
                return false;
            }

            // already generated this season
            if (IsGeneratedThisSeason(game))
            {
                return false;
            }

            // check controller for event type
            var typeController = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);

            if (typeController.IsEventUnlocked(game) == false)
            {
                // do not generate when not unlocked
                return false;
            }

            // The window comes back as Unix seconds. A negative bound means there is no usable
            // window for this offer id, so generation is refused.
            typeController.GetPopUpOffersStartAndEnd(game, GetOfferId(), out long offerStartAtSeconds, out long offerEndAtSeconds);

            if (offerStartAtSeconds < 0 || offerEndAtSeconds < 0)
            {
                return false;
            }

            // Both bounds are inclusive. With start 1000 and end 2000, a now of 1000 or 2000
            // passes, while 999 or 2001 fails.
            long serverTimeUtcNowSeconds = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (offerStartAtSeconds > serverTimeUtcNowSeconds)
            {
                // too early to show this offer
                return false;
            }

            if (serverTimeUtcNowSeconds > offerEndAtSeconds)
            {
                // too late to show this offer
                return false;
            }

            return true;
        }

        public override SkySpecialOfferType GetOfferType()
        {
            return SkySpecialOfferType.PopUpOffer;
        }

        public override void OnOfferPurchased(CoreGame game)
        {
            // Read, add one, then write back under the same key.
            SetLiveEventOfferPurchaseCount(game, GetLiveEventOfferPurchaseCount(game) + 1);
        }

        public override void UpdatePurchaseCount(SkySpecialOfferSet offerSet, CoreGame game)
        {
            foreach (var offerRow in offerSet.offerRows)
            {
                foreach (var offer in offerRow.offers)
                {
                    // Every offer in the set gets the same value, the count stored for this
                    // controller's offer id.
                    offer.boughtCount = GetLiveEventOfferPurchaseCount(game);
                }
            }
        }

        protected int GetLiveEventOfferPurchaseCount(CoreGame game)
        {
            // For an offer id of X the key is "SkyOfferEventPopupController.X.PurchaseCount", and
            // 0 is passed as the fallback value.
            string dataKey = nameof(SkyOfferEventPopupController) + "." + GetOfferId() + ".PurchaseCount";
            return game.liveEventManager.GetDataStoreValue(dataKey, 0);
        }

        protected void SetLiveEventOfferPurchaseCount(CoreGame game, int value)
        {
            string dataKey = nameof(SkyOfferEventPopupController) + "." + GetOfferId() + ".PurchaseCount";
            game.liveEventManager.SetDataStoreValue(dataKey, value);
        }

        protected bool IsGeneratedThisSeason(CoreGame game)
        {
            string dataKey = nameof(SkyOfferEventPopupController) + "." + GetOfferId() + ".GeneratedAt";
            // Any positive stored timestamp counts as generated. Nothing here compares it with the
            // season's dates.
            long generatedAtUserData = game.liveEventManager.GetDataStoreValue(dataKey, 0L);
            return generatedAtUserData > 0;
        }

        protected void SetGeneratedThisOffer(CoreGame game)
        {
            string dataKey = nameof(SkyOfferEventPopupController) + "." + GetOfferId() + ".GeneratedAt";
            // Stores the current server time in Unix seconds. After this, IsGeneratedThisSeason
            // returns true for this offer id.
            game.liveEventManager.SetDataStoreValue(dataKey, ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }
    }
}
