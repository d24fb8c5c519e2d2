/*
 * Binds a set cell's item cells to the offers of an offer set by position. It routes each item
 * cell's purchase request to the set cell's own onPurchaseRequested, so the set's owner handles
 * it. Refresh refreshes every item cell.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using System;
using Object = UnityEngine.Object;

namespace Miraren.AdorableGarden.View
{
	public static class StoreItemSetCellExt
	{
		public static void Initialize(BaseGame game, BaseGameView gameView, StoreItemSetCell setCell, SkySpecialOfferSetBase offerSet)
		{
			var numOffers = offerSet.offers.Length;
			var numOfferCells = setCell.offerCells.Length;
			// Offers that have no matching cell are logged and dropped. Cells that have no offer
			// keep their previous binding.
			if (numOfferCells < numOffers)
			{
				SkyDebug.LogError("[StoreItemSetCellExt].Initialize Not enough item cells");
			}

			// With 3 cells and 5 offers, only offers 0 to 2 are bound.
			for (int i = 0; i < Math.Min(numOfferCells, numOffers); i++)
			{
				// initialize the item cells
				var offer = offerSet.offers[i];
				var itemCell = setCell.offerCells[i];

				itemCell.Initialize(game, gameView, offer);
				// don't want to duplicate their callbacks
				itemCell.onPurchaseRequested = null;
				itemCell.onPurchaseRequested += (offerId) =>
				{
					OnPurchaseRequested(game, gameView, setCell, offerId);
				};
			}
		}

		public static void Refresh(BaseGame game, BaseGameView gameView, StoreItemSetCell setCell)
		{
			foreach (var itemCell in setCell.offerCells)
			{
				itemCell.Refresh();
			}
		}

		private static void OnPurchaseRequested(BaseGame game, BaseGameView gameView, StoreItemSetCell setCell,
			string offerId)
		{
			// The set cell's callback is read when the purchase happens, so a handler set after
			// Initialize still receives it. With no handler, the request is dropped.
			setCell.onPurchaseRequested?.Invoke(offerId);
		}
	}
}
