/*
 * Static helpers drive the live-event store scroller: they load the offers from the first offer
 * row of the season's event store, report the offer count and loaded state, and fill item cell
 * views from that array. Each scroller line is a DelayLineCellView holding several item views, so
 * the helpers convert between an offer's flat index and its line and inner slot through
 * scroller.GetIndexByDataIndex. Offers must be assigned by OnInitialize or Refresh before the
 * count, cell and scroll helpers read it.
 */
#pragma warning disable 0162
using System.Dynamic;
using System.Linq.Expressions;
using Miraren;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.Audio;

namespace Miraren.TravellersCafe.View
{
    public static class LiveEventStaticStoreScrollerController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, LiveEventStaticStoreScroller scroller, LiveEventSeasonData seasonData)
        {
            // Only the first offer row is shown; other rows of the event store are not read.
            scroller.Offers = seasonData.eventStore.offerRows[0].offers;
        }
        public static void Refresh(CoreGame game, CoreGameView gameView, LiveEventStaticStoreScroller scroller, LiveEventSeasonData seasonData)
        {
            scroller.Offers = seasonData.eventStore.offerRows[0].offers;

            var cellList = scroller.scroller.GetAllActiveCellViews();
            int dataCellIndexStart = scroller.scroller.StartDataIndex;
            for (int i = 0; i < cellList.Count; i++)
            {
                int dataCellIndex_Outer = dataCellIndexStart + i;
                var cellView_Outer = cellList[i] as DelayLineCellView;
                int viewCountPerCell = cellView_Outer.GetViewCount();
                for (int j = 0; j < viewCountPerCell; j++)
                {
                    var cellView = cellView_Outer.GetCellView<LiveEventStaticStoreItemCellView>(j);
                    if (cellView != null)
                    {
                        // Unlike InitializeCellView, this does not touch onItemSelected, so
                        // handlers attached earlier stay in place.
                        cellView.Initialize(game, gameView, scroller.Offers[dataCellIndex_Outer * viewCountPerCell + j], scroller.itemChestPool);
                    }
                }
            }
        }

        public static int GetInitialScrollToDataIndex(CoreGame game, CoreGameView gameView, LiveEventStaticStoreScroller scroller)
        {
            if (scroller.Offers == null) return -1;

            // Finds the first offer that is not sold out and that the player can pay for, and
            // returns its line index; e.g. offers [sold out, too costly, affordable] pick offer 2.
            // The result is -1 when offers are not loaded or no offer qualifies.
            int listToFocus = -1;

            for (int i = 0; i < scroller.Offers.Length; i++)
            {
                var offer = scroller.Offers[i];
                if (offer.boughtCount >= offer.maxPurchaseCount) continue;

                if (game.IsHaveEnough(offer.cost))
                {
                    listToFocus = i;
                    break;
                }
            }

            if (listToFocus >= 0)
            {
                int cellIndex, innerIndex;
                scroller.GetIndexByDataIndex(listToFocus, out cellIndex, out innerIndex);
                return cellIndex;
            }

            return -1;
        }

        public static int GetTotalDataCount(CoreGame game, CoreGameView gameView, LiveEventStaticStoreScroller scroller)
        {
            // Dereferences Offers without a null check, so IsLoaded must be true first.
            return scroller.Offers.Length;
        }

        public static void InitializeCellView(CoreGame game, CoreGameView gameView, LiveEventStaticStoreScroller scroller, DelayLineCellView lineView, UnityEngine.GameObject cellViewObj, int dataCellIndex)
        {
            // Here dataCellIndex indexes Offers directly, with no per-line multiplication.
            var cellView = cellViewObj.GetComponent<LiveEventStaticStoreItemCellView>();
            cellView.Initialize(game, gameView, scroller.Offers[dataCellIndex], scroller.itemChestPool);

            // Removing before adding leaves exactly one subscription when a pooled cell view is
            // initialized again.
            cellView.onItemSelected -= scroller.onOfferSelected;
            cellView.onItemSelected += scroller.onOfferSelected;
        }

        public static bool IsLoaded(CoreGame game, CoreGameView gameView, LiveEventStaticStoreScroller scroller)
        {
            return scroller.Offers != null;
        }

        public static LiveEventStaticStoreItemCellView GetActiveCellView(LiveEventStaticStoreScroller scroller, string offerId)
        {
            // Returns the on-screen item view for the offer with this id, or null when offers are
            // not loaded, no id matches, or its line is not an active DelayLineCellView.
            int listToFocus = -1;
            if (scroller.Offers != null)
            {
                for (int i = 0; i < scroller.Offers.Length; i++)
                {
                    if (scroller.Offers[i].id == offerId)
                    {
                        listToFocus = i;
                        break;
                    }
                }
            }

            if (listToFocus >= 0)
            {
                int cellIndex, innerIndex;
                scroller.GetIndexByDataIndex(listToFocus, out cellIndex, out innerIndex);
                var cellView = scroller.scroller.GetActiveCellView(cellIndex) as DelayLineCellView;
                if (cellView != null)
                {
                    return cellView.GetCellView<LiveEventStaticStoreItemCellView>(innerIndex);
                }
            }

            return null;
        }
    }
}
