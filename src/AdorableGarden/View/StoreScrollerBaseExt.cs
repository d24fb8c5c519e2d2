/*
 * Shared helpers for the store scroller grid. CellData describes one grid row: its kind, an id (a
 * set or offer id, or header text), optional child offer ids, and either a ready cell prefab or an
 * asset to load. GetDataIndexByOfferId turns an offer id into a row index by scanning
 * scroller.CellDatas. The other helpers go from that index to the active cell and to its screen
 * position. OnPostInitialize uses the same lookup to scroll to scroller.StartOfferId once, then
 * clears it.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.UI;
using Miraren.Util.Config;
using System;
using echo17.EnhancedUI.Helpers;
using echo17.EnhancedUI.EnhancedGrid;
using UnityEngine;
using Miraren;
using Miraren.SkyStore;
using Object = UnityEngine.Object;

namespace Miraren.AdorableGarden.View
{
	public static class StoreScrollerBaseExt
	{
		/// <summary>
		/// StoreScrollerExt.GetCellPrefab uses cellPrefab when it is set and otherwise takes the
		/// cell from cellAsset.
		/// </summary>
		public class CellData
		{
			public StoreScrollerBaseExt.CellType cellType;
			public string id;
			/// <summary>
			/// For OfferSet rows these ids let an offer inside the set resolve to the set's row.
			/// </summary>
			public string[] childIds;
			public EnhancedGridCell cellPrefab;
			public SkyAssetPrefab cellAsset;
		}

		public enum CellType
		{
			/// <summary>
			/// For headers, id holds the display text that StoreScrollerExt.UpdateCell writes into
			/// the cell.
			/// </summary>
			SetHeader,
			OfferSet,
			Offer,
		};

		public static void OnPostInitialize(BaseGame game, BaseGameView gameView, StoreScrollerBase scroller)
		{
			if (!string.IsNullOrEmpty(scroller.StartOfferId))
			{
				var offerDataIndex = StoreScrollerBaseExt.GetDataIndexByOfferId(game, gameView, scroller, scroller.StartOfferId);
				if (offerDataIndex >= 0)
				{
					// The grid jumps only when the target row is not already viewable, so an offer
					// already on screen stays where it is.
					var cellActive = scroller.enhancedGrid.GetIsDataIndexViewable(offerDataIndex, true, false);
					if (!cellActive)
					{
						// scroll so the offer appears 25% from the top of the grid
						scroller.enhancedGrid.JumpToDataIndex(
							offerDataIndex,
							TweenType.immediate,
							0f,
							EnhancedGrid.EnhancedGridLoopJumpDirection.Closest,
							TweenType.easeOutQuart,
							1.5f,
							EnhancedGrid.EnhancedGridLoopJumpDirection.Closest,
							new Vector2(0f, 0.25f));
					}
				}

				// Reset start offer ID so that it doesn't target this offer again.
				scroller.StartOfferId = null;
			}
		}

		public static int GetDataIndexByOfferId(BaseGame game, BaseGameView gameView, StoreScrollerBase scroller,
			string offerId)
		{
			// Returns the first matching row, or -1 when the list is null or has no match. Header
			// rows are never matched, because the switch has no case for them. Every entry must be
			// a CellData, or the cast throws.
			if (scroller.CellDatas != null)
				for (int i = 0; i < scroller.CellDatas.Count; i++)
				{
					var cellData = ((StoreScrollerBaseExt.CellData)scroller.CellDatas[i]);
					switch (cellData.cellType)
					{
						case StoreScrollerBaseExt.CellType.OfferSet:
							// A set row matches its own id or any of its child ids.
							if (cellData.id == offerId)
							{
								return i;
							}

							if (cellData.childIds != null)
							{
								foreach (var childId in cellData.childIds)
								{
									if (childId == offerId)
									{
										return i;
									}
								}
							}

							break;
						case StoreScrollerBaseExt.CellType.Offer:
							if (cellData.id == offerId)
							{
								return i;
							}

							break;
					}

				}

			return -1;
		}

		public static EnhancedGridCell GetCellByOfferId(BaseGame game, BaseGameView gameView,
			StoreScrollerBase scroller, string offerId)
		{
			var dataIndex = GetDataIndexByOfferId(game, gameView, scroller, offerId);
			if (dataIndex < 0)
			{
				return null;
			}

			// The as-cast gives null when the active cell is not an EnhancedGridCell.
			return scroller.GetActiveCellByDataIndex(dataIndex) as EnhancedGridCell;
		}

		public static bool IsCanGetScreenPosByOfferId(BaseGame game, BaseGameView gameView, StoreScrollerBase scroller,
			string offerId)
		{
			// True exactly when a cell is found. Callers can check this first to tell a real
			// position from the screen-centre fallback.
			var cell = GetCellByOfferId(game, gameView, scroller, offerId);
			if (cell != null)
			{
				return true;
			}

			return false;
		}

		public static Vector2 GetScreenPosByOfferId(BaseGame game, BaseGameView gameView, StoreScrollerBase scroller,
			string offerId)
		{
			var cell = GetCellByOfferId(game, gameView, scroller, offerId);
			if (cell != null)
			{
				// The canvas's world camera converts the cell's world position into screen pixels.
				return scroller.GetCanvas().worldCamera.WorldToScreenPoint(cell.transform.position);
			}

			// The fallback is the screen centre, for example (960, 540) on a 1920×1080 screen.
			return new Vector2(Screen.width / 2f, Screen.height / 2f);
		}
	}
}
