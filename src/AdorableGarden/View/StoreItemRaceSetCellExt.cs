/*
 * Fills a race store cell from an offer set. The header and chest info come from the first offer
 * and its first bought chest. The open-box sprites and both character avatars come from the active
 * race controller, and the key progress bar is initialized alongside.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class StoreItemRaceSetCellExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView,
            StoreItemRaceSetCell setCell, SkySpecialOfferSetBase offerSet)
        {
            var raceEvent = LiveEventController.GetActiveLiveEventController() as RaceLiveEventController;
            // Without an active race controller the cell is logged and hidden; the offer-set
            // checks below only log and return, leaving the cell visible but unfilled.
            if (raceEvent == null)
            {
                string savedEventId = game?.liveEventManager?.eventId ?? "null";
                string offerSetId = offerSet?.id ?? "null";
                SkyDebug.LogError("[StoreItemRaceSetCellExt].Initialize liveEvent is null (savedEventId=" + savedEventId + ", offerSetId=" + offerSetId + ")");
                if (setCell != null)
                {
                    setCell.gameObject.SetActive(false);
                }

                return;
            }

            if (offerSet == null)
            {
                SkyDebug.LogError("[StoreItemRaceSetCellExt].Initialize offerSet is null");
                return;
            }
            if (offerSet.offers == null || offerSet.offers.Length == 0)
            {
                SkyDebug.LogError("[StoreItemRaceSetCellExt].Initialize offerSet.offers is null/empty (id=" + offerSet.id + ")");
                return;
            }

            var offer = offerSet.offers[0];
            if (offer == null)
            {
                SkyDebug.LogError("[StoreItemRaceSetCellExt].Initialize offerSet.offers[0] is null (id=" + offerSet.id + ")");
                return;
            }
            // An offer with nothing to buy returns without logging and leaves the cell unfilled.
            if (offer.buy == null || offer.buy.Length == 0)
            {
                return;
            }
            var chest = offer.buy[0];

            setCell?.HeaderLabel?.SetText(chest?.GetLootName());
            setCell?.ChestInfoList?.Initialize(game, gameView, offer);
            
            if (setCell != null && setCell.OpenBoxSpritesList != null)
            {
                var openItemSprite = raceEvent.GetStoreOpenItemSprite();

                // Every open-box renderer gets the same sprite; null entries are skipped.
                foreach (var renderer in setCell.OpenBoxSpritesList)
                {
                    renderer?.SetAndUpdateSprite(openItemSprite);
                }
            }

            setCell?.ProgressbarView?.Initialize(game, gameView);
            // Avatar index 1 goes to the left character and index 0 to the right.
            setCell?.CharacterL?.SetAndUpdateSprite(raceEvent.GetFeaturedAvatarSprite(1));
            setCell?.CharacterR?.SetAndUpdateSprite(raceEvent.GetFeaturedAvatarSprite(0));
        }
    }
}
