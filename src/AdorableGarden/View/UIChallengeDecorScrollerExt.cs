/*
 * Builds and drives a grid list for a challenge house. InitializeData fills the scroller's
 * CellDatas with tagged rows in a fixed order: an Owned header, an optional gacha row, matching
 * pets, owned decor still available, then a Store header and buyable decor. The grid callbacks
 * GetCellCount, GetCellPrefab and UpdateChildCell read that same list by data index to pick and
 * fill each cell, so every entry in it must be a CellData. The filter view made in OnInitialize
 * calls the scroller's Initialize again whenever its filter changes. Lookups by template id scan
 * CellDatas to find a row's index for refreshing or scrolling.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using I2.Loc;
using TMPro;

namespace Miraren.AdorableGarden.View
{
	public static class UIChallengeDecorScrollerExt
	{
		/// <summary>
		/// Tags each row so that the prefab choice and the fill logic agree. NoCost rows come from
		/// the owned list and WithCost rows from the store list, and their clicks go to different
		/// scroller callbacks.
		/// </summary>
		private enum CellType
		{
			Header,
			Empty,
			Gacha,
			NoCost,
			WithCost,
			Pet,
		}

		/// <summary>
		/// One grid row. For Header and Empty rows, content holds display text. For NoCost and
		/// WithCost rows it holds a decor template id, and for Pet rows a pet template id. Gacha
		/// rows leave it null.
		/// </summary>
		private class CellData
		{
			public CellType dataType = CellType.Header;
			public string content;
		}

		public static void PreInitialize(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller,
			HouseCategory houseCategory)
		{
		}

		/// <summary>
		/// Creates the filter view only on the first call for a scroller; later calls reuse it.
		/// isDelayLoad is not read.
		/// </summary>
		public static void OnInitialize(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller,
			bool isDelayLoad)
		{
			House house = game.houseManager.GetHouse(scroller.HouseType);

			if (scroller.FilterView == null)
			{
				scroller.FilterView = scroller.anchorFilterView.AddOrGetChild<UIHouseDecorFilterView>();
				HouseDecorFilterTreeModel filterModel = HouseDecorFilterTreeModel.CreateChallengeFilterModel();
				scroller.FilterView.Initialize(game, gameView, house, filterModel);
				// Clearing the delegate before adding leaves the rebuild handler as its only
				// subscriber.
				scroller.FilterView.onFilterChanged = null;
				scroller.FilterView.onFilterChanged += () => { OnFilterChanged(game, gameView, scroller); };
			}
		}

		/// <summary>
		/// Rebuilds every row from the current model and filter. The filter view must already
		/// exist, or the gacha, pet and decor rows are all filtered out and only headers and empty
		/// messages remain.
		/// </summary>
		public static void InitializeData(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller)
		{
			SkyDebug.Log("[UIChallengeDecorScrollerExt].InitializeData");
			House challengeHouse = game.houseManager.GetHouse(scroller.HouseType);
			ChallengeHTemplate challengeHouseTemplate = HouseTemplate.GetById(scroller.ChallengeDef.houseTemplateId) as ChallengeHTemplate;

			// Decor types that the challenge template already places by default (a cat house or a
			// wall) are left out of both the owned and the store sections below.
			bool hasCatHouse = false;
			bool hasWall = false;
			if (challengeHouseTemplate != null)
			{
				foreach (StringIntPair pair in challengeHouseTemplate.defaultChallengeDecors)
				{
					HouseDecorTemplate decorT = HouseDecorTemplate.GetById(pair.key);
					if (decorT.decorType == HouseDecorType.CatHouse)
					{
						hasCatHouse = true;
					}
					if (decorT.decorType == HouseDecorType.Wall)
					{
						hasWall = true;
					}
				}
			}

			// Clears the existing list in place, so the scroller keeps the same list reference
			// across rebuilds.
			if (scroller.CellDatas == null)
			{
				scroller.CellDatas = new List<object>();
			}
			else
			{
				scroller.CellDatas.Clear();
			}

			// 1.1 gacha available
			CellData cellData = new CellData();
			cellData.dataType = CellType.Header;
			cellData.content = ScriptLocalization.Common.Owned;
			scroller.CellDatas.Add(cellData);

			// Gacha count
			int gachaPurchaseCount = ChallengeHouseAISubControllerExt.GetChallengeGachaPurchaseCount(game);
			// The limit is one purchase. With a count of 0, gachaRemaining is 1 and the gacha row
			// may show; at 1 or more it clamps to 0.
			int gachaPurchaseLimit = 1;
			int gachaRemaining = Mathf.Max(0, gachaPurchaseLimit - gachaPurchaseCount);
			if (gachaRemaining > 0)
			{
				LootChest reward = ChallengeHouseAISubControllerExt.GetGachaLootbox();
				string dropType = reward?.dropType;
				// The gacha row needs a filter view that admits the lootbox's drop type. A null
				// filter view yields false, so the row is hidden.
				if (scroller.FilterView?.IsLootboxInFilter(dropType) ?? false)
				{
					cellData = new CellData();
					cellData.dataType = CellType.Gacha;
					scroller.CellDatas.Add(cellData);
				}
			}

			// 1.2 pets
			if (game.petManager.GetPetCount() > 0)
			{
				Pet[] allPets = game.petManager.GetAllPets();
				foreach (Pet pet in allPets)
				{
					// Same rule as the gacha row: with no filter view, no pet is listed.
					if (scroller.FilterView?.IsPetInFilter(pet.templateId) ?? false)
					{
						cellData = new CellData();
						cellData.dataType = CellType.Pet;
						cellData.content = pet.templateId;
						scroller.CellDatas.Add(cellData);
					}
				}
			}

			// 2.1 has such type of decor that available (place to catalogue)
			List<string> decorIdList = new List<string>();
			// Records every owned decor id of the visited types, whether or not it passes the
			// filter. The store section uses it to hide walls and floors already owned.
			HashSet<string> ownedDecorIdSet = new HashSet<string>();
			foreach (HouseDecorType decorType in EnumUtil.GetValues<HouseDecorType>())
			{
				if (hasCatHouse && decorType == HouseDecorType.CatHouse)
				{
					continue;
				}

				if (hasWall && decorType == HouseDecorType.Wall)
				{
					continue;
				}

				// Exclude invalid decor type
				if (decorType == HouseDecorType.None)
				{
					continue;
				}

				// Retrieve available decor ids
				Dictionary<string, int> ownedDecorCountDict = game.houseManager.GetHouseDecorOwnedByType(decorType);
				if (ownedDecorCountDict != null)
				{
					foreach (var pair in ownedDecorCountDict)
					{
						string decorTemplateId = pair.Key;
						ownedDecorIdSet.Add(decorTemplateId);
						
						// A null filter view makes this comparison true, so without one the decor
						// is skipped.
						if (scroller.FilterView?.IsInFilter(decorTemplateId) != true)
						{
							continue;
						}

						int defaultDecorCount = challengeHouseTemplate.CountDefaultChallengeDecor(decorTemplateId);
						// Default decor sits in the challenge house without using owned stock, so
						// it is not counted as used. Example: the template places 1 copy and the
						// house holds 3, so 2 are used. With 2 owned the decor is not listed; with
						// 3 owned it is.
						int usedDecorCount = challengeHouse.CountHouseDecor(decorTemplateId) - defaultDecorCount;
						int availableDecorCount = pair.Value;
						if (availableDecorCount > usedDecorCount)
						{
							decorIdList.Add(decorTemplateId);
						}
					}
				}
			}

			// The empty message appears only when no gacha purchase remains and no owned decor is
			// available. If a purchase remains but no decor is available, the section holds no
			// decor rows and no message.
			if (gachaRemaining <= 0 && decorIdList.Count == 0)
			{
				cellData = new CellData();
				cellData.dataType = CellType.Empty;
				cellData.content = ScriptLocalization.Challenge.NoDecor;
				scroller.CellDatas.Add(cellData);
			}
			else if (decorIdList.Count > 0)
			{
				// Owned decor is sorted with the false flag; the store list below is sorted with
				// true.
				scroller.SortDecorIds(game, decorIdList, false);
				foreach (string decorTemplateId in decorIdList)
				{
					cellData = new CellData();
					cellData.dataType = CellType.NoCost;
					cellData.content = decorTemplateId;
					scroller.CellDatas.Add(cellData);
				}
			}

			// 3.1 is buyable decor (place to store)
			cellData = new CellData();
			cellData.dataType = CellType.Header;
			cellData.content = ScriptLocalization.Store.Title;
			scroller.CellDatas.Add(cellData);

			decorIdList.Clear();
			// The store list comes from the decorCount entries of the template with id
			// CatalogHouseTemplate. If that template is missing, the section shows only the empty
			// message.
			HouseTemplate storeTemplate = HouseTemplate.GetById("CatalogHouseTemplate");
			if (storeTemplate != null)
			{
				foreach (StringIntPair prepair in storeTemplate.decorCount)
				{
					HouseDecorTemplate decorT = HouseDecorTemplate.GetById(prepair.key);
					HouseDecorType decorType = decorT.decorType;

					if (decorType == HouseDecorType.None)
					{
						continue;
					}

					if (hasCatHouse && decorType == HouseDecorType.CatHouse)
					{
						continue;
					}

					if (hasWall && decorType == HouseDecorType.Wall)
					{
						continue;
					}

					// Walls and floors the player already owns are not offered for sale again.
					if (HouseViewUtil.IsWallOrFloor(decorT.decorType)
					    && ownedDecorIdSet.Contains(prepair.key))
					{
						continue;
					}

					// decorCount may name an id more than once; only its first occurrence can be
					// listed.
					if (!decorIdList.Contains(prepair.key))
					{
						if (scroller.FilterView?.IsInFilter(prepair.key) != true)
						{
							continue;
						}

						decorIdList.Add(prepair.key);
					}
				}
			}

			if (decorIdList.Count == 0)
			{
				cellData = new CellData();
				cellData.dataType = CellType.Empty;
				cellData.content = ScriptLocalization.Challenge.NoDecor;
				scroller.CellDatas.Add(cellData);
			}
			else
			{
				scroller.SortDecorIds(game, decorIdList, true);
				foreach (string id in decorIdList)
				{
					cellData = new CellData();
					cellData.dataType = CellType.WithCost;
					cellData.content = id;
					scroller.CellDatas.Add(cellData);
				}
			}
		}

		public static void OnPostInitialize(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller)
		{
		}

		/// <summary>
		/// Refreshes only the cells currently active in the grid, choosing the cell class from the
		/// row's tag. Header, empty and gacha rows are left as they are.
		/// </summary>
		public static void Refresh(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller)
		{
			var cellGOs = scroller.GetActiveCells();
			foreach (IEnhancedGridCell cell in cellGOs)
			{
				int index = cell.DataIndex;
				CellType cellDataType = (scroller.CellDatas[index] as CellData).dataType;
				if (cellDataType == CellType.NoCost || cellDataType == CellType.WithCost)
				{
					var decorCell = cell as UIHouseDecorCell;
					decorCell.Refresh();
				}
				else if (cellDataType == CellType.Pet)
				{
					var petCell = cell as UIHousePetCell;
					petCell.Refresh();
				}
			}
		}
		
		/// <summary>
		/// Every active cell that is a UIHouseDecorCell refreshes its cost button, if it has one.
		/// Other cell kinds fail the type test and are skipped.
		/// </summary>
		public static void RefreshAlerts(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller)
		{
			var cellGOs = scroller.GetActiveCells();
			foreach (IEnhancedGridCell cell in cellGOs)
			{
				UIHouseDecorCell decorCell = cell as UIHouseDecorCell;
				if (decorCell != null)
				{
					decorCell.costButton?.Refresh(game, gameView);
				}
			}
		}
		
		/// Refresh alert for the decor with templateId
		public static void RefreshAlert(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller,
			string decorTemplateId)
		{
			// The index is that of the first NoCost or WithCost row with this id, or -1 when there
			// is none.
			int index = GetDecorCellDataIndex(scroller, decorTemplateId);
			UIHouseDecorCell decorCell = scroller.GetActiveCellByDataIndex(index) as UIHouseDecorCell;
			if (decorCell != null)
			{
				decorCell.costButton?.Refresh(game, gameView);
			}
		}

		/// <summary>
		/// Returns null when the decor has no row. Otherwise the grid jumps only if that row is not
		/// already viewable, and the method returns the active cell at that index as a
		/// UIHouseDecorCell.
		/// </summary>
		public static UIHouseDecorCell ScrollToAndGetDecorCell(
			UIChallengeDecorScroller scroller,
			string decorTemplateId)
		{
			int index = GetDecorCellDataIndex(scroller, decorTemplateId);
			if (index < 0)
			{
				return null;
			}
			
			if (!scroller.enhancedGrid.GetIsDataIndexViewable(index))
			{
				scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(index);
			}

			return scroller.GetActiveCellByDataIndex(index) as UIHouseDecorCell;
		}

		public static void OnDisplayChanged(
			UIChallengeDecorScroller scroller,
			bool isDisplay)
		{
			// Hiding the scroller resets every filter, so it reopens unfiltered.
			if (!isDisplay)
			{
				scroller.FilterView?.ClearAllFilters();
			}
		}

		/// <summary>
		/// Scans linearly for the first decor row with this id. Header, Empty, Gacha and Pet rows
		/// never match, even when their content equals the id.
		/// </summary>
		private static int GetDecorCellDataIndex(
			UIChallengeDecorScroller scroller,
			string decorTemplateId)
		{
			int result = -1;
			
			if (scroller.CellDatas != null)
			{
				for (int i = 0; i < scroller.CellDatas.Count; i++)
				{
					CellData cell = scroller.CellDatas[i] as CellData;
					if ((cell.dataType == CellType.NoCost || cell.dataType == CellType.WithCost)
					    && cell.content == decorTemplateId)
					{
						result = i;
						break;
					}
				}
			}

			return result;
		}

		private static int GetPetCellDataIndex(
			UIChallengeDecorScroller scroller,
			string petTemplateId)
		{
			int result = -1;
			
			if (scroller.CellDatas != null)
			{
				for (int i = 0; i < scroller.CellDatas.Count; i++)
				{
					CellData cell = scroller.CellDatas[i] as CellData;
					if (cell.dataType == CellType.Pet && cell.content == petTemplateId)
					{
						result = i;
						break;
					}
				}
			}

			return result;
		}

		private static void OnFilterChanged(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller)
		{
			// Rebuilds the whole scroller with its current challenge and house type, so the rows
			// reflect the new filter.
			scroller.Initialize(game, gameView, scroller.ChallengeDef, scroller.HouseType);
		}

		/// <summary>
		/// Refreshes only this pet's row, and only while that row is active in the grid. A pet with
		/// no row is ignored; this method never adds rows.
		/// </summary>
		public static void OnModelEventOwnedPetUpdated(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller,
			ModelEventOwnedPetUpdatedData eventData)
		{
			// Update pet cell.
			int dataIndex = GetPetCellDataIndex(scroller, eventData.templateId);
			if (dataIndex >= 0)
			{
				var cell = scroller.GetActiveCellByDataIndex(dataIndex) as UIHousePetCell;
				if (cell != null)
				{
					cell.Refresh();
				}
			}
		}

		public static EnhancedGridCell GetCellPrefab(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller,
			int dataIndex)
		{
			// A null list or an index past the end yields no prefab.
			if (scroller.CellDatas != null && dataIndex < scroller.CellDatas.Count)
			{
				switch ((scroller.CellDatas[dataIndex] as CellData).dataType)
				{
				case CellType.Header:
					return scroller.headerPrefab;
				case CellType.Empty:
					return scroller.emptyPrefab;
				case CellType.Gacha:
					return scroller.gachaPrefab;
				case CellType.NoCost:
					return scroller.decorCellPrefab;
				case CellType.WithCost:
					return scroller.decorCellWithCostPrefab;
				case CellType.Pet:
					return scroller.petCellPrefab;
				}
			}

			return null;
		}

		public static int GetCellCount(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller,
			EnhancedGrid grid)
		{
			return scroller.CellDatas?.Count ?? 0;
		}

		/// <summary>
		/// Fills a recycled cell from its row. Because cells are reused, the decor and pet branches
		/// reset their badge and click state from any previous row.
		/// </summary>
		public static void UpdateChildCell(
			HouseGame game,
			HouseGameView gameView,
			UIChallengeDecorScroller scroller,
			EnhancedGrid grid,
			IEnhancedGridCell cell,
			int dataIndex,
			int repeatIndex,
			CellLayout cellLayout,
			GroupLayout groupLayout)
		{
			CellData data = scroller.CellDatas[dataIndex] as CellData;
			CellType dataType = data.dataType;
			switch (dataType)
			{
			case CellType.Header:
			{
				EnhancedGridCell cellGO = cell as EnhancedGridCell;
				UIText text = cellGO.GetComponent<UIText>();
				text.text.SetText(data.content);
				break;
			}
			case CellType.Empty:
			{
				EnhancedGridCell cellGO = cell as EnhancedGridCell;
				TMP_Text text = cellGO.GetComponent<TMP_Text>();
				text.SetText(data.content);
				break;
			}
			case CellType.Gacha:
			{
				UIChallengeGachaCell gachaCell = cell as UIChallengeGachaCell;
				gachaCell.Initialize(game, gameView);
				break;
			}
			case CellType.NoCost:
			case CellType.WithCost:
			{
				UIHouseDecorCell decorCell = cell as UIHouseDecorCell;
				HouseDecorTags requiredTagType = ViewChallengeUtil.GetRequiredTagType(scroller.ChallengeDef);
				string id = data.content;
				decorCell.Initialize(game, gameView, HouseCategory.Challenge, id);
				HouseDecorTemplate decorT = HouseDecorTemplate.GetById(id);
				// A tag badge is shown when the decor carries any of the tags the challenge
				// requires, tested with bitwise AND. Otherwise any badge left from an earlier row
				// is removed.
				if (decorT != null && (decorT.decorTag & requiredTagType) != 0)
				{
					UIHouseDecorTag tutorTag = decorCell.anchorAlert.AddOrGetChild<UIHouseDecorTag>();
					tutorTag.Initialize(decorT.decorTag);
				}
				else
				{
					decorCell.anchorAlert.RemoveChild();
				}
				// Clearing onClick first stops a reused cell from firing handlers set for an
				// earlier row.
				decorCell.onClick = null;
				if (data.dataType == CellType.NoCost)
				{
					decorCell.onClick += (decorId) => { OnCellClick(scroller, decorId); };
				}
				else
				{
					decorCell.onClick += (decorId) => { OnBuyCellClick(scroller, decorId); };
				}
				break;
			}
			case CellType.Pet:
			{
				UIHousePetCell petCell = cell as UIHousePetCell;
				petCell.Initialize(game, gameView, HouseCategory.Challenge, data.content);
				// Reset for the same reason as decor cells, so a reused pet cell reports only this
				// row's pet.
				petCell.onClick = null;
				petCell.onClick += (petId) => { OnPetCellClick(scroller, petId); };
				break;
			}
			}
		}

		private static void OnCellClick(
			UIChallengeDecorScroller scroller,
			string decorId)
		{
			// Each click handler logs the id and forwards it to the scroller's matching callback;
			// nothing is forwarded when that callback is unset.
			SkyDebug.Log("[UIChallengeDecorScrollerExt].OnCellClick [" + decorId + "]");
			scroller.onDecorClick?.Invoke(decorId);
		}

		private static void OnBuyCellClick(
			UIChallengeDecorScroller scroller,
			string decorId)
		{
			SkyDebug.Log("[UIChallengeDecorScrollerExt].OnBuyCellClick [" + decorId + "]");
			scroller.onBuyDecorClick?.Invoke(decorId);
		}

		private static void OnPetCellClick(
			UIChallengeDecorScroller scroller,
			string petTemplateId)
		{
			SkyDebug.Log("[UIChallengeDecorScrollerExt].OnPetCellClick [" + petTemplateId + "]");
			scroller.onPetClick?.Invoke(petTemplateId);
		}
	}
}
