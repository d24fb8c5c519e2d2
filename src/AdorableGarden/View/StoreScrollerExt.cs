/*
 * Builds and serves the row data for the store grid of one offer type. InitializeData flattens the
 * store's offer collections into scroller.CellDatas. A non-empty collection gets a header row when
 * there is more than one collection. A set with a store prefab becomes one OfferSet row; any other
 * set adds one Offer row per offer, using the lootbox or the item prefab. The grid then calls
 * GetCellCount, GetCellPrefab and UpdateCell for each index. These look up the current offer or
 * set by id and wire its purchase callback. OnRefresh rebuilds through scroller.Initialize, and
 * OnUnload releases cached set prefabs.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using Miraren.AdorableGarden.AI;
using echo17.EnhancedUI.EnhancedGrid;
using System;
using System.Linq;
using Object = UnityEngine.Object;

namespace Miraren.AdorableGarden.View
{
	public static class StoreScrollerExt
	{
		/// <summary>
		/// fetch our offers from the gameModel, build a mapping in scroller.CellDatas
		/// </summary>
		public static void InitializeData(BaseGame game, BaseGameView gameView, StoreScroller scroller)
		{
			// Each call starts from a new list, so a rebuild drops all earlier rows. With no store
			// data the grid shows zero cells.
			if (game.storeManager.skyStoreData == null)
			{
				SkyDebug.LogWarning($"[StoreScrollerExt].InitializeData skyStoreData is null - store not generated yet, no cells built (offerType={scroller.OfferType})");
				scroller.CellDatas = new System.Collections.Generic.List<object>();
				return;
			}

			scroller.CellDatas = new System.Collections.Generic.List<object>();

			var setCollections = game.storeManager.skyStoreData.GetOffersByType(scroller.OfferType);

			if (setCollections != null)
			{
				foreach (var offerSetList in setCollections)
				{
					if (offerSetList != null)
					{
						// collection separator
						if (setCollections.Count > 1 && offerSetList.Length > 0)
						{
							// A header's id is the name of the collection's first set. With two
							// non-empty collections the grid gets two headers; with a single
							// collection it gets none.
							StoreScrollerBaseExt.CellData cellData;
							cellData = new StoreScrollerBaseExt.CellData()
							{
								cellType = StoreScrollerBaseExt.CellType.SetHeader,
								id = offerSetList[0]
									.name,
								cellPrefab = scroller.headerPrefab
							};
							scroller.CellDatas.Add(cellData);
						}

						foreach (var offerSet in offerSetList)
						{
							if (offerSet == null)
							{
								SkyDebug.LogWarning($"[StoreScrollerExt].InitializeData skipping null offerSet (offerType={scroller.OfferType})");
								continue;
							}

							// A set with its own store prefab is drawn as one row; otherwise each
							// of its offers gets a row of its own.
							if (offerSet.storePrefab != null)
							{
								// set cell
								if (offerSet.offers == null || offerSet.offers.Length == 0)
								{
									SkyDebug.LogWarning($"[StoreScrollerExt].InitializeData skipping SetCell - offerSet.offers null/empty (id={offerSet.id}, offerType={scroller.OfferType})");
									continue;
								}
								// Only the first offer of a set is checked; a set that fails any
								// check is skipped entirely.
								if (offerSet.offers[0] == null)
								{
									SkyDebug.LogWarning($"[StoreScrollerExt].InitializeData skipping SetCell - offerSet.offers[0] is null (id={offerSet.id}, offerType={scroller.OfferType})");
									continue;
								}
								if (offerSet.offers[0].buy == null || offerSet.offers[0].buy.Length == 0)
								{
									SkyDebug.LogWarning($"[StoreScrollerExt].InitializeData skipping SetCell - offerSet.offers[0].buy null/empty (id={offerSet.id}, offerId={offerSet.offers[0].id})");
									continue;
								}

								// Set rows also need an active live event. Without one, the whole
								// set is left out rather than shown as single offers.
								if (LiveEventController.GetActiveLiveEventController() is null)
								{
									SkyDebug.LogWarning($"[StoreScrollerExt].InitializeData skipping SetCell - no active live event (id={offerSet.id}, offerType={scroller.OfferType})");
									continue;
								}

								StoreScrollerBaseExt.CellData cellData = new StoreScrollerBaseExt.CellData()
								{
									cellType = StoreScrollerBaseExt.CellType.OfferSet,
									id = offerSet.id,
									cellAsset = offerSet.storePrefab
								};
								// A set row carries an asset instead of a prefab. GetCellPrefab
								// reads its cell from the asset, and OnUnload releases it.
								scroller.CellDatas.Add(cellData);
							}
							else
							{
								// single cells
								if (offerSet.offers == null)
								{
									// Null offers and offers with no buy list are skipped without
									// a row.
									continue;
								}
								foreach (var offer in offerSet.offers)
								{
									if (offer == null || offer.buy == null)
									{
										continue;
									}
									EnhancedGridCell cellPrefab = null;
									// The first LootBox spec in the buy list selects the lootbox
									// prefab; every other offer gets the item prefab.
									foreach (var spec in offer.buy)
									{
										// lootbox special case
										if (spec.specType == SpecType.LootBox)
										{
											cellPrefab = scroller.lootboxCellPrefab;
											break;
										}
									}

									// default case
									if (cellPrefab == null)
									{
										cellPrefab = scroller.itemCellPrefab;
									}

									StoreScrollerBaseExt.CellData cellData = new StoreScrollerBaseExt.CellData()
									{
										cellType = StoreScrollerBaseExt.CellType.Offer,
										id = offer.id,
										cellPrefab = cellPrefab
									};
									scroller.CellDatas.Add(cellData);
								}
							}
						}
					}
				}
			}
		}

		public static void OnPostInitialize(BaseGame game, BaseGameView gameView, StoreScroller scroller)
		{

		}

		public static void OnRefresh(BaseGame game, BaseGameView gameView, StoreScroller scroller)
		{
			// The rebuild reuses the scroller's current offer type and start offer id.
			scroller.Initialize(game, gameView, scroller.OfferType, scroller.StartOfferId, false, false);
		}

		public static void OnUnload(BaseGame game, BaseGameView gameView, StoreScroller scroller)
		{
			// Only set rows carry an asset, so only their cached prefabs are released.
			if (scroller.CellDatas != null)
			{
				foreach (var data in scroller.CellDatas)
				{
					var cellData = data as StoreScrollerBaseExt.CellData;
					if (cellData?.cellAsset != null)
					{
						cellData.cellAsset.UnloadCachedPrefab();
					}
				}
			}
		}

		/// <summary>
		/// Only single Offer rows match here; offers inside a set row are not found. The result is
		/// null when the active cell is not a StoreItemCell.
		/// </summary>
		public static StoreItemCell GetCellByOfferId(StoreScroller scroller, string offerId)
		{
			if (scroller.CellDatas != null)
				for (int i = 0; i < scroller.CellDatas.Count; i++)
				{
					var cellData = ((StoreScrollerBaseExt.CellData)scroller.CellDatas[i]);
					if (cellData.cellType == StoreScrollerBaseExt.CellType.Offer && cellData.id == offerId)
					{
						var dataIndex = i;
						return (scroller.GetActiveCellByDataIndex(dataIndex) as StoreItemCell);
					}
				}

			return null;
		}

		public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, StoreScroller scroller,
			int dataIndex)
		{
			// dataIndex must be a valid index into a non-null CellDatas.
			var cellData = (StoreScrollerBaseExt.CellData)scroller.CellDatas[dataIndex];
			if (cellData.cellPrefab != null)
			{
				return cellData.cellPrefab;
			}
			else if (cellData.cellAsset != null)
			{
				{
					// Set rows store no prefab component, so the EnhancedGridCell component is
					// read from the asset's prefab.
					return cellData.cellAsset.GetPrefab().GetComponent<EnhancedGridCell>();
				}
			}

			return null;
		}

		public static int GetCellCount(BaseGame game, BaseGameView gameView, StoreScroller scroller,
			EnhancedGrid grid)
		{
			// A missing list counts as zero rows.
			return scroller.CellDatas?.Count ?? 0;
		}

		public static void UpdateCell(BaseGame game, BaseGameView gameView, StoreScroller scroller, EnhancedGrid grid,
			IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
		{
			var cellData = (StoreScrollerBaseExt.CellData)scroller.CellDatas[dataIndex];
			// The default branch handles Offer rows. Sets and offers are looked up by id at bind
			// time, so a reused cell always shows current store data.
			switch (cellData.cellType)
			{
				case StoreScrollerBaseExt.CellType.SetHeader:
					var cellComponent = (cell as EnhancedGridCell).GetComponent<UIText>();
					cellComponent.text.SetText(cellData.id);
					break;
				case StoreScrollerBaseExt.CellType.OfferSet:
					var setCell = (cell as StoreItemRaceSetCell);
					var offerSet = game.storeManager.skyStoreData.GetOfferSetById(cellData.id);
					setCell.Initialize(game, gameView, offerSet);

					// don't want to duplicate their callbacks
					setCell.onPurchaseRequested = null;
					setCell.onPurchaseRequested += (offerId) =>
					{
						// Purchases from any row go through the confirmation request rather than
						// buying directly.
						ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, offerId);
					};
					break;
				default:
					var itemCell = (cell as StoreItemCell);
					var offer = game.storeManager.skyStoreData.GetOfferById(cellData.id);
					itemCell.Initialize(game, gameView, offer);

					// don't want to duplicate their callbacks
					itemCell.onPurchaseRequested = null;
					itemCell.onPurchaseRequested += (offerId) =>
					{
						ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, offerId);
					};
					break;
			}
		}
	}
}
