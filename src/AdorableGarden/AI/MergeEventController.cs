/*
 * Defines the shared base for merge-event controllers and a static registry that creates at most
 * one controller per event type. Subclasses supply event content such as order defs, item series
 * ids, assets and currency, and the base turns that into a generated starting board, store offer
 * sets and cached currency sprites. Callers reach a controller through the active MergeEventDef,
 * an event type, or a merge currency; every path goes through the same lazily filled dictionary.
 * Board generation builds a weighted list of cells in square rings around a random center, then
 * fills those cells one at a time, following blocks of layout symbols, until no listed cell is
 * left.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;
using Miraren.SkyStore;
using Miraren.Numeric;
using Miraren.Util;
using Miraren;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	/// This file holds the general information for an upcoming merge event.
	/// </summary>
	public abstract class MergeEventController
	{
		/// <summary>
		/// Cache of created controllers, one per event type, filled on demand by
		/// GetMergeEventController and GetMergeEventControllerByCurrency; being static, an instance
		/// stays for the life of the process once made.
		/// </summary>
		private static Dictionary<MergeEventType, MergeEventController> controllers = new Dictionary<MergeEventType, MergeEventController>();
		/// <summary>
		/// Fixed map from event type to concrete class. Activator.CreateInstance is called with no
		/// arguments, so every class listed here needs a public parameterless constructor; an event
		/// type missing from the map cannot get a controller and raises a UnityException.
		/// </summary>
		private static Dictionary<MergeEventType, System.Type> eventTypeToControllerType = new Dictionary<MergeEventType, System.Type>()
		{
			{MergeEventType.MagicSchool, typeof(MergeEventMagicSchoolController)},
			{MergeEventType.Mermaid, typeof(MergeEventMermaidController)}
		};
		/// <summary>
		/// Per-size sprite caches, null until GetCurrencySprite first asks HandleGetCurrencySprite
		/// for that size.
		/// </summary>
		protected SkyAssetSprite CurrencySprite_XSmall = null;
		protected SkyAssetSprite CurrencySprite_Small = null;
		protected SkyAssetSprite CurrencySprite_Large = null;
		/// <summary>
		/// Set once by the constructor and returned by GetSupportedMergeEvent.
		/// </summary>
		protected MergeEventType supportedType;

		public MergeEventController(MergeEventType supportedType)
		{
			this.supportedType = supportedType;
		}

		/// <summary>
		/// (Internal) This is the name of the house we will display
		/// </summary>
		public abstract string[] GetHouseTemplateIds();
		/// <summary>
		/// Picks a house by wrapping the active def's houseIndex over the subclass's ids, e.g.
		/// houseIndex 5 with 3 ids gives index 2. Returns null when no event is active; the id
		/// array must not be empty, because the modulo divides by its length.
		/// </summary>
		public string GetCurHouseTemplateId()
		{
			var curMergeDef = MergeEventDef.GetActive();
			if(curMergeDef == null) return null;
			var houseIds = this.GetHouseTemplateIds();
			var curIndex = curMergeDef.houseIndex % houseIds.Length;
			return houseIds[curIndex];
		}


		/// <summary>
		/// Returns null when no event is active; otherwise it resolves the controller by the def's
		/// event type, which may create and cache it.
		/// </summary>
		public static MergeEventController GetActiveMergeEventController(BaseGame game)
		{
			var eventDef = MergeEventDef.GetActive();
			if (eventDef == null)
				return null;
			return GetMergeEventController(eventDef.eventType);
		}

		/// <summary>
		/// Creates the controller on first request for a type and returns the cached instance on
		/// later requests; types without an entry in the type map throw.
		/// </summary>
		public static MergeEventController GetMergeEventController(MergeEventType eventType)
		{
			if (!controllers.ContainsKey(eventType))
			{
				if (!eventTypeToControllerType.ContainsKey(eventType))
					throw new UnityException("[MergeEventController].GetActiveMergeEventController Unsupported Type: " + eventType.ToString());
				var newController = (MergeEventController)System.Activator.CreateInstance(eventTypeToControllerType[eventType]);
				controllers.Add(eventType, newController);
			}
			if(!controllers.ContainsKey(eventType))
				throw new UnityException("[MergeEventController].GetActiveMergeEventController Unsupported Type: " + eventType.ToString());
			return controllers[eventType];
		}

		/// <summary>
		/// Searches in two passes: first the controllers already created, then the type map in
		/// order, creating each missing controller and testing it. Controllers created during the
		/// second pass stay cached even when they don't match. Throws when the spec type is not a
		/// merge currency or when no controller uses it.
		/// </summary>
		public static MergeEventController GetMergeEventControllerByCurrency(SpecType specType)
		{
			if (!specType.IsMergeCurrency())
			{
				throw new UnityException(string.Format("[MergeEventController].GetMergeEventControllerByCurrency not a valid specType [{0}]", specType));
			}
			foreach (var pair in controllers)
			{
				if (pair.Value.GetMergeCurrency() == specType)
					return pair.Value;
			}
			
			foreach (var pair in eventTypeToControllerType)
			{
				var targetController = pair.Value;
				if (!controllers.ContainsKey(pair.Key))
				{
					var newController = (MergeEventController) System.Activator.CreateInstance(targetController);
					controllers.Add(pair.Key, newController);
					
					if (newController.GetMergeCurrency() == specType)
						return newController;
				}
			}
			throw new UnityException(string.Format("[MergeEventController].GetMergeEventControllerByCurrency No controller match [{0}]", specType));
		}
		
		/// <summary>
		/// Returns the type passed to the constructor unless a subclass overrides it.
		/// </summary>
		public virtual MergeEventType GetSupportedMergeEvent()
		{
			return this.supportedType;
		}

		/// <summary>
		/// We flesh this out so that we can have different board grid sizes
		/// </summary>
		public virtual void GetBoardDim(out int width, out int height)
		{
			// Default board is 7 columns by 8 rows; IsOutOfBounds and both board generators read
			// the size from here, so an override changes all of them together.
			width = 7;
			height = 8;
		}

		public virtual string[] GetMBItemGeneratorSeriesIds()
		{
			// One generator series per order def, in order-def order; GenerateStartingBoard places
			// the first item of the first one at the board center.
			return GetOrderDefs().Select((orderDef) => orderDef.reqSeries).ToArray();
		}

		public virtual string GetFeaturedLegendaryOutfitBoxId()
		{
			// Derives the legendary id by substring replacement, so a featured id without
			// "LootboxTemplate" comes back unchanged.
			return GetFeaturedOutfitBoxId().Replace("LootboxTemplate", "LegendaryLootboxTemplate");
		}

		/// <summary>
		/// Follows a chain: the special-order generator series, then its first item, which must be
		/// a generator, then that generator's filler item, then the series that filler belongs to.
		/// Throws if the series is unknown or its first item is not a generator.
		/// </summary>
		public virtual MBItemSeriesTemplate GetSpecialOrderGeneratedSeries()
		{
			var curGeneratorSeriesId = this.GetSpecialOrderGeneratorSeriesId();
			var genSeriesTemplate = MBItemSeriesTemplate.GetById(curGeneratorSeriesId);
			if (genSeriesTemplate == null)
			{
				throw new UnityException("[Miraren.AdorableGarden.AI.MergeEventController].GetSpecialOrderGeneratedSeries failed to find: " + curGeneratorSeriesId);
			}

			var genItemTemplate = MBItemTemplate.GetById(genSeriesTemplate.mbItemIds[0]) as MBGenItemTemplate;
			if (genItemTemplate == null)
			{
				throw new UnityException("[Miraren.AdorableGarden.AI.MergeEventController].GetSpecialOrderGeneratedSeries first item is not a generator: " + genSeriesTemplate.mbItemIds[0]);
			}
			return MBItemSeriesTemplate.GetById(MBItemTemplate.GetById(genItemTemplate.spawnFillerItemId).mbSeriesId);
		}

		/// <summary>
		/// Valid cells are x in [0, width) and y in [0, height); with the default 7x8 board, (6, 7)
		/// is inside and (7, 0) is outside.
		/// </summary>
		protected bool IsOutOfBounds(int x, int y)
		{
			if(x < 0 || y < 0)
				return true;
			int maxBoardWidth, maxBoardHeight;
			GetBoardDim(out maxBoardWidth, out maxBoardHeight);
			if(x >= maxBoardWidth || y >= maxBoardHeight)
				return true;
			return false;
		}

		/// <summary>
		/// Tests the four orthogonal neighbours of (x, y). The grid is indexed [row y][column x],
		/// and each bounds check runs before its index so edge cells never read past the arrays. A
		/// neighbour counts when its template id has a non-negative index in the chest series; the
		/// ?. passes a null id for empty cells.
		/// </summary>
		protected bool IsHaveAdjChest(int x, int y, List<MergeItem[]> mergeItems)
		{
			var chestSeries = MBItemSeriesTemplate.GetById(GetMBItemChestSeriesId());
			if (!IsOutOfBounds(x, y + 1) && chestSeries.GetItemIndex(mergeItems[y + 1][x]?.templateId) >= 0)
				return true;
			if (!IsOutOfBounds(x, y - 1) && chestSeries.GetItemIndex(mergeItems[y - 1][x]?.templateId) >= 0)
				return true;
			if (!IsOutOfBounds(x + 1, y) && chestSeries.GetItemIndex(mergeItems[y][x + 1]?.templateId) >= 0)
				return true;
			if (!IsOutOfBounds(x - 1, y) && chestSeries.GetItemIndex(mergeItems[y][x - 1]?.templateId) >= 0)
				return true;
			return false;
		}

		/// <summary>
		/// Fixed layout variant that uses four named generator series. Cells are visited row by
		/// row: the first four cells get those generators, unlocked. Row 3 gets energy loot items
		/// in columns midX-2..midX+2, row 4 gets gem items at midX-2 and midX+2, and rows 5 and 6
		/// get a random generator's filler item in the middle three columns, visible in row 5 and
		/// locked in row 6. With width 7, midX is 3, so row 3 covers columns 1 to 5.
		/// </summary>
		public virtual List<MergeItem[]> GenerateStartingBoard_bak(HouseLogicContext context, MergeHouseAISubController controller)
		{
			GetBoardDim(out var maxBoardWidth, out var maxBoardHeight);

			string[] mbItemSeriesIds = new[]
			{
				"MBItemSeriesMagicGenCauldronTemplate",
				"MBItemSeriesMagicGenPhoenixFireTemplate",
				"MBItemSeriesMagicGenTreeTemplate",
				"MBItemSeriesMagicGenFairyTemplate",
			};
			// Returns the first generator item in the indexed series, or null when it has none;
			// callers use the result without a null check.
			MBGenItemTemplate GetGenItemTemplate(int index)
			{
				var mbItemSeries = MBItemSeriesTemplate.GetById(mbItemSeriesIds[index]);
				foreach (var itemId in mbItemSeries.mbItemIds)
				{
					var mbItem = MBItemTemplate.GetById(itemId);
					if (mbItem is MBGenItemTemplate)
					{
						return (MBGenItemTemplate)mbItem;
					}
				}
				return null;
			}

			var rand = ((BaseGame)context.Game).rng;
			var midX = maxBoardWidth / 2;
			var generatedItems = new List<MergeItem[]>();
			var curGenIndex = 0;
			for (int j = 0; j < maxBoardHeight; j++)
			{
				generatedItems.Add(new MergeItem[maxBoardWidth]);
				for (int i = 0; i < maxBoardWidth; i++)
				{
					// Default status, applied only when a branch below assigns an item id.
					var itemStatus = MergeItemStatus.Locked;
					string genItemId = null;
					if (curGenIndex < mbItemSeriesIds.Length)
					{
						var itemTemplate = GetGenItemTemplate(curGenIndex);
						curGenIndex++;
						genItemId = itemTemplate.templateId;
						itemStatus = MergeItemStatus.Unlocked;
					}
					else if (j == 3)
					{
						if ((i >= midX - 2 && i <= midX + 2))
						{
							var midItemTemplate = GetGenItemTemplate(rand.Range(0, mbItemSeriesIds.Length));
							genItemId = "MBLootItemEnergy_04Template";
							itemStatus = MergeItemStatus.Unlocked;
						}
					}
					else if (j == 4)
					{
						if (i == midX - 2 || i == midX + 2)
						{
							var midItemTemplate = GetGenItemTemplate(rand.Range(0, mbItemSeriesIds.Length));
							genItemId = "MBLootItemGems_04Template";
							itemStatus = MergeItemStatus.Unlocked;
						}
					}
					else if (j == 5)
					{
						if (i >= midX - 1 && i <= midX + 1)
						{
							// Places the filler item that a randomly chosen generator spawns.
							genItemId = GetGenItemTemplate(rand.Range(0, mbItemSeriesIds.Length)).spawnFillerItemId;
							itemStatus = MergeItemStatus.Visible;
						}
					}
					else if (j == 6)
					{
						if (i >= midX - 1 && i <= midX + 1)
						{
							genItemId = GetGenItemTemplate(rand.Range(0, mbItemSeriesIds.Length)).spawnFillerItemId;
							itemStatus = MergeItemStatus.Locked;
						}
					}

					// Cells that no branch claimed stay null in the returned rows.
					if(genItemId != null)
						generatedItems[j][i] = controller.CreateNewItemOnly(genItemId, itemStatus);
				}
			}
			return generatedItems;
		}
		
		/// <summary>
		/// This will give us a list of how likely the point is to be picked, we'll then
		/// pick from probability until we reach a line close to the fill percentage wewant
		/// </summary>
		public virtual List<MergeItem[]> GenerateStartingBoard(HouseLogicContext context, MergeHouseAISubController controller)
		{
			// Series ids are grouped into buckets below; each layout symbol later draws its item
			// series from one bucket.
			var mbItemSeriesIds = GetMBItemGeneratorSeriesIds();
			var orderDefs = GetOrderDefs();
			var singleCountSeries = new List<string>();
			var multipleCountSeries = new List<string>();
			var fewItemSeries = new List<string>();
			var middleCountSeries = new List<string>();
			var upgradableNonMaxCountSeries = new List<string>();
			var maxCountMergeSeries = new List<string>();

			// The first order's generator, item 0 of its required series, contributes its filler
			// item's series to middleCountSeries, which feeds the a, b and c symbols.
			if (orderDefs.Length > 0)
			{
				var firstFillerItem = MBItemTemplate.GetById((MBItemTemplate.GetById(MBItemSeriesTemplate.GetById(orderDefs[0].reqSeries).mbItemIds[0]) as MBGenItemTemplate).spawnFillerItemId);
				middleCountSeries.Add(firstFillerItem.mbSeriesId);
			}
			if (orderDefs.Length > 1)
			{
				// For the second order, the generator is taken from index 1 of its required
				// series, and its filler series feeds the x, y and z symbols.
				var secondFillerItem = MBItemTemplate.GetById((MBItemTemplate.GetById(MBItemSeriesTemplate.GetById(orderDefs[1].reqSeries).mbItemIds[1]) as MBGenItemTemplate).spawnFillerItemId);
				multipleCountSeries.Add(secondFillerItem.mbSeriesId);
			}
			else
			{
				// With a single order def, the x, y and z symbols reuse the first order's filler
				// series.
				multipleCountSeries.AddRange(middleCountSeries);
			}
			
			// Series Sorting: Figure out the potential quantity of generated items of each series from the order def
			foreach (var curSeriesId in mbItemSeriesIds)
			{
				var curSeries = MBItemSeriesTemplate.GetById(curSeriesId);

				// Only the first order def that requires this series is used.
				var orderDefMatch = orderDefs.FirstOrDefault((curOrderDef) => curOrderDef.reqSeries == curSeriesId);
				if (orderDefMatch == null)
					continue;
				// An order with a single weighted entry puts that series in singleCountSeries,
				// used by E.
				if (orderDefMatch.seriesWeight.Length == 1)
				{
					singleCountSeries.Add(orderDefMatch.seriesWeight[0].key);
				}
				else
				{
					// Compares chain lengths among this order's weighted series: with lengths 5, 8
					// and 8, both 8-item series go to maxCountMergeSeries (C) and the 5-item one
					// to fewItemSeries (R).
					var maxBoardItemCount = orderDefMatch.seriesWeight.Max((curPair) => MBItemSeriesTemplate.GetById(curPair.key).mbItemIds.Length);
					foreach (var itemIdPair in orderDefMatch.seriesWeight)
					{
						var itemSeries = MBItemSeriesTemplate.GetById(itemIdPair.key);
						if (itemSeries.mbItemIds.Length == maxBoardItemCount)
						{
							maxCountMergeSeries.Add(itemIdPair.key);
							if (upgradableNonMaxCountSeries.Count <= 0)
							{
								upgradableNonMaxCountSeries.Add(itemIdPair.key);
							}
						}
						else
						{
							fewItemSeries.Add(itemIdPair.key);
						}
					}
				}
			}
			
			// Board position ingredient calculation
			GetBoardDim(out var maxBoardWidth, out var maxBoardHeight);
			((BaseGame)context.Game).rng.Range(5, 7);
			// The random center column and row come from Range(2, size - 2), which keeps the
			// center away from the board edges.
			var randPickRange = ((BaseGame)context.Game).rng.Range(2, maxBoardWidth - 2);
			var randMaxSearchRange = ((BaseGame)context.Game).rng.Range(2, maxBoardHeight - 2);
			// Pairs each listed cell with its pick weight. Rings start at radius 2, so the center
			// and the eight cells touching it are never listed and never filled by the loop below.
			var probabilityPtCenterList = new List<KeyValuePair<Vector2Int, float>>();
			var upgradableNonMaxQuantityPossibilites = new List<Vector2Int>();
			// Running sum of the listed weights, reduced whenever an entry is removed, so that the
			// weighted draw spans exactly the cells still free.
			float modeledProbabilityTotal = 0f;
			// Ring weight is 100000 / 4^radius: 6250 at radius 2, 1562.5 at radius 3, 390.625 at
			// radius 4.
			float startingProbability = 100000f;
			float divisor = 4f;
			// Radii run up to one less than the larger side; on the default board that is 2
			// through 7, and rings that reach past the edges keep only their on-board cells.
			for (var cirRad = 2; cirRad < Mathf.Max(maxBoardWidth, maxBoardHeight); cirRad++)
			{
				float power = startingProbability / Mathf.Pow(divisor, cirRad);
				var n = -cirRad;
				while (n <= cirRad)
				{
					// Side ends get 95% of the weight, e.g. 5937.5 at radius 2. Corners are met in
					// both passes, and the FindIndex check keeps only the first entry for each
					// cell.
					var sizeProbability = n == -cirRad || n == cirRad? power * 0.95f : power;

					var upper = new Vector2Int(randPickRange + n, randMaxSearchRange - cirRad);
					// Skips cells that are off the board or already listed.
					if (!IsOutOfBounds(upper.x, upper.y) && probabilityPtCenterList.FindIndex((kv) => kv.Key == upper) < 0)
					{
						probabilityPtCenterList.Add(new KeyValuePair<Vector2Int, float>(upper, sizeProbability));
						modeledProbabilityTotal += sizeProbability;
					}
					
					var lower = new Vector2Int(randPickRange + n, randMaxSearchRange + cirRad);
					if (!IsOutOfBounds(lower.x, lower.y) && probabilityPtCenterList.FindIndex((kv) => kv.Key == lower) < 0)
					{
						probabilityPtCenterList.Add(new KeyValuePair<Vector2Int, float>(lower, sizeProbability));
						modeledProbabilityTotal += sizeProbability;
					}
					n++;
				}
				n = -cirRad;
				while (n <= cirRad)
				{
					var sizeProbability = n == -cirRad || n == cirRad? power * 0.95f : power;

					var left = new Vector2Int(randPickRange - cirRad, n + randMaxSearchRange);
					if (!IsOutOfBounds(left.x, left.y) && probabilityPtCenterList.FindIndex((kv) => kv.Key == left) < 0)
					{
						probabilityPtCenterList.Add(new KeyValuePair<Vector2Int, float>(left, sizeProbability));
						modeledProbabilityTotal += sizeProbability;
					}
					
					var right = new Vector2Int(randPickRange + cirRad, n + randMaxSearchRange);
					if (!IsOutOfBounds(right.x, right.y) && probabilityPtCenterList.FindIndex((kv) => kv.Key == right) < 0)
					{
						probabilityPtCenterList.Add(new KeyValuePair<Vector2Int, float>(right, sizeProbability));
						modeledProbabilityTotal += sizeProbability;
					}
					n++;
				}
			}

			// Threshold 6250 * 0.999 = 6243.75 admits only full-weight radius-2 cells, not the
			// 5937.5 corners, so the seed list holds at most 12 cells: three per side of the inner
			// ring.
			float sizeProbThreshhold = startingProbability / Mathf.Pow(divisor, 2) * 0.999f;
			foreach (var pair in probabilityPtCenterList)
			{
				if (pair.Value >= sizeProbThreshhold)
				{
					upgradableNonMaxQuantityPossibilites.Add(pair.Key);
				}
			}
			
			// Rows of null cells, indexed [y][x], which the steps below fill.
			var generatedItems = new List<MergeItem[]>();
			{
				for (int i = 0; i < maxBoardHeight; i++)
				{
					generatedItems.Add(new MergeItem[maxBoardWidth]);
				}
			}

			var startingGenSeries = MBItemSeriesTemplate.GetById(mbItemSeriesIds[0]);
			// The starting generator goes on the center cell, which is outside the weighted list
			// and so is never overwritten.
			generatedItems[randMaxSearchRange][randPickRange] = controller.CreateNewItemOnly(startingGenSeries.mbItemIds[0], MergeItemStatus.Unlocked);

			// Symbol for a locked chest; compared as a char.
			const string chestSymbol = "S";
			// Series produced by the starting generator's filler; its first two items replace the
			// first two visible placements below.
			var genSeriesResultFace = MBItemSeriesTemplate.GetById(MBItemTemplate.GetById((MBItemTemplate.GetById(startingGenSeries.mbItemIds[0]) as MBGenItemTemplate).spawnFillerItemId).mbSeriesId);

			// The layout index counts blocks of symbols; cycleCount is the position inside the
			// current block.
			int generatedLayoutIndex = -1;
			var boardListCount = probabilityPtCenterList.Count;
			var generatedLayoutItems = new List<char>();
			var cycleCount = 0;
			// 99999 / 16 = 6249.9375, reached only by full-weight radius-2 cells (6250), so only
			// those cells become Visible and all others are Locked; chest placement uses the same
			// value as its limit.
			var maxCharProbabilityThreshhold = (startingProbability - 1f) / Mathf.Pow(divisor, 2);
			int demoBoardResultSeriesRange = 2;
			// Each pass removes exactly one listed cell, so the loop makes one placement per
			// listed cell.
			while (probabilityPtCenterList.Count > 0)
			{
				// Starts a new block once the last symbol of the current one is used: the first
				// pass enters here because 0 >= -1. Blocks are a b b c c, then b c y z R, then
				// shuffled C C R E S blocks repeated until no cells remain.
				if (cycleCount >= (generatedLayoutItems.Count - 1))
				{
					generatedLayoutIndex++;
					generatedLayoutItems.Clear();
					if (generatedLayoutIndex <= 0)
					{
						generatedLayoutItems.Add('a');
						generatedLayoutItems.Add('b');
						generatedLayoutItems.Add('b');
						generatedLayoutItems.Add('c');
						generatedLayoutItems.Add('c');
					}
					else if (generatedLayoutIndex <= 1)
					{
						generatedLayoutItems.Add('b');
						generatedLayoutItems.Add('c');
						generatedLayoutItems.Add('y');
						generatedLayoutItems.Add('z');
						generatedLayoutItems.Add('R');
					}
					else
					{
						generatedLayoutItems.Add('C');
						generatedLayoutItems.Add('C');
						generatedLayoutItems.Add('R');
						generatedLayoutItems.Add('E');
						//Fill - From here on out are done until all positions are filled
						generatedLayoutItems.Add(chestSymbol[0]);
						// Only blocks after the first two are shuffled; the opening placements
						// always follow the fixed order.
						generatedLayoutItems = ArrayUtil.ShuffleList(generatedLayoutItems, ((BaseGame)context.Game).rng);
					}

					cycleCount = -1; //+1 will make it 0 for the next block
				}

				cycleCount++;
				var nextSymbol = generatedLayoutItems[cycleCount];
				
				int tgtBoardPointIndex = -1;
				// Cluster symbols take a random seed cell and remove it from the seeds, then add
				// its on-board neighbours that are still unfilled and not already seeds.
				// Successive placements therefore grow a connected patch out from the inner ring.
				if (nextSymbol == 'a' || nextSymbol == 'b'  || nextSymbol == 'c' ||
				    nextSymbol == 'x' || nextSymbol == 'y'  || nextSymbol == 'z')
				{
					int upgradableQuantityResultRange = ((BaseGame)context.Game).rng.Range(0, upgradableNonMaxQuantityPossibilites.Count);
					Vector2Int startingPoint = upgradableNonMaxQuantityPossibilites[upgradableQuantityResultRange];
					tgtBoardPointIndex = probabilityPtCenterList.FindIndex((kv) => kv.Key == startingPoint);
					upgradableNonMaxQuantityPossibilites.RemoveAt(upgradableQuantityResultRange);
					var surroundingPts = new List<Vector2Int>()
					{
						new Vector2Int(startingPoint.x, startingPoint.y+1),
						new Vector2Int(startingPoint.x, startingPoint.y-1),
						new Vector2Int(startingPoint.x-1, startingPoint.y),
						new Vector2Int(startingPoint.x+1, startingPoint.y)
					};
					foreach (var pt in surroundingPts)
					{
						if(!IsOutOfBounds(pt.x, pt.y)
						   && probabilityPtCenterList.FindIndex(kv => kv.Key.x == pt.x && kv.Key.y == pt.y) >= 0
						   && !upgradableNonMaxQuantityPossibilites.Contains(pt))
						{
							upgradableNonMaxQuantityPossibilites.Add(pt);
							SkyDebug.Log($"[MergeEventController].GenerateStartingBoard Adding surrounding point: {pt.x}, {pt.y}");
						}
					}
				}
				else
				{
					// Other symbols draw a cell by weight, so cells nearer the center are much
					// more likely.
					tgtBoardPointIndex =
						GenerateStartingBoardGetNextPosByWeight(nextSymbol, probabilityPtCenterList,
							maxCharProbabilityThreshhold, modeledProbabilityTotal, generatedItems, ((BaseGame)context.Game).rng);
					SkyDebug.Log($"[MergeEventController].GenerateStartingBoard tgtIndex from random: {tgtBoardPointIndex}");
				}
				
				// Position and weight are read before removal; the total shrinks by the same
				// weight so the next draw stays within range.
				var itemBoardPos = probabilityPtCenterList[tgtBoardPointIndex].Key;
				var itemTileProbability = probabilityPtCenterList[tgtBoardPointIndex].Value;
				modeledProbabilityTotal -= probabilityPtCenterList[tgtBoardPointIndex].Value;
				probabilityPtCenterList.RemoveAt(tgtBoardPointIndex);
				
				// Chests are the chest series' first item, locked; no tier or visibility logic
				// applies to them.
				if (nextSymbol == chestSymbol[0])
				{
					var chestMBTemplate = MBItemSeriesTemplate.GetById(GetMBItemChestSeriesId());
					generatedItems[itemBoardPos.y][itemBoardPos.x] = controller.CreateNewItemOnly(chestMBTemplate.mbItemIds[0], MergeItemStatus.Locked);
					continue;
				}
				List<string> genSeriesToUse = null;
				if (nextSymbol == 'a' || nextSymbol == 'b' || nextSymbol == 'c')
				{
					// Bucket by symbol: a/b/c use the first order's filler series, and x/y/z use
					// the second order's; both fall back to the max-length series when empty. C
					// uses max-length series, R shorter chains and E single-entry orders; any
					// other symbol throws.
					genSeriesToUse = middleCountSeries.Count > 0 ? middleCountSeries : maxCountMergeSeries;
				}
				else if (nextSymbol == 'x' || nextSymbol == 'y' || nextSymbol == 'z')
				{
					genSeriesToUse = multipleCountSeries.Count > 0 ? multipleCountSeries : maxCountMergeSeries;
				}
				else if (nextSymbol == 'B')
				{
					genSeriesToUse = maxCountMergeSeries;
				}
				else if (nextSymbol == 'C')
				{
					genSeriesToUse = maxCountMergeSeries;
				}
				else if (nextSymbol == 'R')
				{
					genSeriesToUse = fewItemSeries;
				}
				else if (nextSymbol == 'E')
				{
					genSeriesToUse = singleCountSeries;
				}
				else
				{
					throw new UnityException($"[MergeEventController].GenerateStartingBoard_v2 Unsupported Symbol: {nextSymbol}");
				}
				var genHouseItemSeries = MBItemSeriesTemplate.GetById(genSeriesToUse[((BaseGame)context.Game).rng.Range(0, genSeriesToUse.Count)]);
				
				// Tier rises with block index. Example: 40 listed cells in blocks of 5 give 8; at
				// block 4 with a 10-item series, 4 / 8 * 10 - 1 = 4, clamped to [1, 8], then drawn
				// from Range(4, 6) and clamped to [0, 8]. A series' last item is never chosen
				// here.
				var maxCountBufferIndexSlotQuantity = Mathf.CeilToInt((float)boardListCount / (float)generatedLayoutItems.Count);
				var upgradableItemLayoutStepCount = MathUtil.RoundToInt(((float)generatedLayoutIndex / (float)maxCountBufferIndexSlotQuantity) * genHouseItemSeries.mbItemIds.Length - 1f);
				upgradableItemLayoutStepCount = Mathf.Clamp(upgradableItemLayoutStepCount, 1, genHouseItemSeries.mbItemIds.Length - 2);
				var itemLayoutIndex = ((BaseGame)context.Game).rng.Range(upgradableItemLayoutStepCount, upgradableItemLayoutStepCount + 2);
				itemLayoutIndex = Mathf.Clamp(itemLayoutIndex, 0, genHouseItemSeries.mbItemIds.Length - 2);
				// Cluster symbols override the tier: a/x take index 0, b/y index 1, c/z index 2,
				// so those series need at least three items.
				if (nextSymbol == 'a' || nextSymbol == 'x')
				{
					itemLayoutIndex = 0;
				}
				else if (nextSymbol == 'b' || nextSymbol == 'y')
				{
					itemLayoutIndex = 1;
				}
				else if (nextSymbol == 'c' || nextSymbol == 'z')
				{
					itemLayoutIndex = 2;
				}
				var itemLayoutResult = genHouseItemSeries.mbItemIds[itemLayoutIndex];

				// The first Visible placement shows the starting filler series' item 0 and the
				// second shows its item 1, so the player first sees the generator's own output.
				var itemVisibility = itemTileProbability < maxCharProbabilityThreshhold ? MergeItemStatus.Locked : MergeItemStatus.Visible;
				if (itemVisibility == MergeItemStatus.Visible && demoBoardResultSeriesRange > 0)
				{
					if (demoBoardResultSeriesRange == 2)
					{
						itemLayoutResult = genSeriesResultFace.mbItemIds[0];
					}
					else
					{
						itemLayoutResult = genSeriesResultFace.mbItemIds[1];
					}

					demoBoardResultSeriesRange--;
				}

				SkyDebug.Log($"[MergeEventController].GenerateStartingBoard with Pos: {itemBoardPos.x}, {itemBoardPos.y} item: {itemLayoutResult} symbol: {nextSymbol}");
				generatedItems[itemBoardPos.y][itemBoardPos.x] = controller.CreateNewItemOnly(itemLayoutResult, itemVisibility);
			}
			return generatedItems;
		}

		/// <summary>
		/// Roulette draw: a value in [0, total) is reduced by each weight in list order, and the
		/// first index where it reaches zero wins. With weights 6250, 5937.5 and 1562.5 and a draw
		/// of 7000, 7000 - 6250 = 750, and 750 - 5937.5 &lt; 0 selects index 1. Non-chest symbols
		/// keep the first draw. Chests redraw up to 50 times until the cell's weight is at or below
		/// the limit and it has no chest beside it; the 50th draw is kept without a check.
		/// </summary>
		protected virtual int GenerateStartingBoardGetNextPosByWeight(char nextSymbol, List<KeyValuePair<Vector2Int, float>> ptsToChance, float visibleUnlockedTierchance,
			float totalChance, List<MergeItem[]> generatedItems, RandomUtil.Generator random)
		{
			int tgtChestIndex = -1;
			for (int k = 0; k < 50; k++)
			{
				if (tgtChestIndex >= 0)
				{
					if(nextSymbol != 'S')
						break;
					if (ptsToChance[tgtChestIndex].Value <= visibleUnlockedTierchance)
					{
						if (!IsHaveAdjChest(ptsToChance[tgtChestIndex].Key.x, ptsToChance[tgtChestIndex].Key.y, generatedItems))
						{
							break;
						}
					}
				}
				var cur = random.Range(0f, totalChance);
				for (int j = 0; j < ptsToChance.Count; j++)
				{
					cur -= ptsToChance[j].Value;
					if (cur <= 0f)
					{
						tgtChestIndex = j;
						break;
					}
				}
			}
			return tgtChestIndex;
		}

		protected string MBITEM_ENERGY_0 = "MBLootItemEnergy_00Template";
		protected const string MBITEM_GEMS_0 = "MBLootItemGems_00Template";
		/// <summary>
		/// Builds two single-offer energy sets. The gem price doubles with each purchase today and
		/// stops after the third: 20, 40, 80, then 160. The ad offer carries today's purchase count
		/// in boughtCount.
		/// </summary>
		public virtual SkySpecialOfferSetBase[] GenerateEnergyOffers(BaseGame game)
		{
			var gemsOfferId = "MergeEnergyGems";
			var adsEnergyOfferId = "MergeEnergyAds";
			var gemsCurPurchaseCount = game.storeManager.GetDailyPurchasecount(gemsOfferId);
			var adsCurPurchaseCount = game.storeManager.GetDailyPurchasecount(adsEnergyOfferId);
			var gemsOffer = SkySpecialOffer.Create_v1(gemsOfferId, 1, -1, LootChest.ChestGems(20 * MathUtil.RoundToInt(Mathf.Pow(2, Mathf.Min(gemsCurPurchaseCount, 3)))), null, LootChest.ChestMergeEnergy(100));
			var adsEnergyOffer = SkySpecialOffer.Create_v1(adsEnergyOfferId, 1, 6, LootChest.ChestWatchAd(1), null, LootChest.ChestMergeEnergy(15));
			adsEnergyOffer.boughtCount = adsCurPurchaseCount;
			
			var rewardSets = new []
			{
				new SkySpecialOfferSetBase("MergeEventEnergySet", new StringParamLoc("Energy"), new SkySpecialOffer[]{gemsOffer}, null, 1),
				new SkySpecialOfferSetBase("MergeEventEnergySet", new StringParamLoc("Energy"), new SkySpecialOffer[]{adsEnergyOffer}, null, 1),
			};

			return rewardSets;
		}

		/// <summary>
		/// Returns three sets: outfit boxes, spawner offers and a candle exchange. Outfit box
		/// prices use per-event purchase counts, e.g. 0 purchases cost 100, 3 cost 250, and 6 or
		/// more cost 400; the legendary box is fixed at 500. Spawner and candle counts come from
		/// the store's daily purchase counts.
		/// </summary>
		public virtual SkySpecialOfferSetBase[] GenerateMergeOutfitsAndSpawners(BaseGame game)
		{
			var outfitBoxId = "MergeOutfitBox";
			var legendaryBoxId = "MergeLegendaryOutfitBox";
			var outfitBoxPurchaseCount = game.mergeEventManager.GetMergeEventPurchaseCount(outfitBoxId);
			var legendaryBoxPurchaseCount = game.mergeEventManager.GetMergeEventPurchaseCount(legendaryBoxId);
			
			var legendaryBoxOffer = SkySpecialOffer.Create_v1(legendaryBoxId, 1, 1, new LootChest(GetMergeCurrency(), new IdleNum(500), null), null, LootChest.ChestLootbox(GetFeaturedLegendaryOutfitBoxId()));
			legendaryBoxOffer.boughtCount = legendaryBoxPurchaseCount;
			
			var priceIncreases = new List<int>()
			{
				100,
				150,
				200,
				250,
				300,
				350,
				400
			};
			var curOutfitPrice = priceIncreases[System.Math.Min(outfitBoxPurchaseCount, priceIncreases.Count - 1)];
			var offers = new SkySpecialOffer[]
			{
				SkySpecialOffer.Create_v1(outfitBoxId, 1, 1, new LootChest(GetMergeCurrency(), new IdleNum(curOutfitPrice), null), null, LootChest.ChestLootbox(GetFeaturedOutfitBoxId())),
				legendaryBoxOffer
			};
			var offerSets = new SkySpecialOfferSetBase("MergeEventOutfitSet", new StringParamLoc("Merge Event Outfits"), offers, null, 1);
			
			var offerA_Id = "MergeSpawnerOffer1";
			var offerB_Id = "MergeSpawnerOffer2";
			var itemSeries = GetMBItemGeneratorSeriesIds();
			// Spawner offers need at least one series with two or more items; offer 2 uses the
			// second such series when there is one and the first otherwise.
			var upgradableItemSeries = GetUpgradableItemSeries(itemSeries);
			if (upgradableItemSeries.Count <= 0)
			{
				throw new UnityException("[MergeEventController].GenerateMergeSpawnerOffers Expected at least 1 upgradable item series");
			}
			var offer1 = SkySpecialOffer.Create_v1(offerA_Id, 1, 3, SkyStoreTemplate.GetTemplate().mergeA.ToLootChest(), null,
				LootChest.ChestMergeItem(GetItemInSeriesBestEffort(upgradableItemSeries[0], 1)),
				LootChest.ChestGems(120), 
				LootChest.ChestMergeEnergy(100)
			);
			offer1.boughtCount = game.storeManager.GetDailyPurchasecount(offerA_Id);
			var offer2 = SkySpecialOffer.Create_v1(offerB_Id, 1, 3, SkyStoreTemplate.GetTemplate().mergeB.ToLootChest(), null,
				LootChest.ChestMergeItem(GetItemInSeriesBestEffort(upgradableItemSeries[upgradableItemSeries.Count > 1 ? 1 : 0], 1)), 
				LootChest.ChestGems(200),
				new LootChest(GetMergeCurrency(), new IdleNum(200), null)
			);
			offer2.boughtCount = game.storeManager.GetDailyPurchasecount(offerB_Id);

			var candleToCrownSetId = "MergeCandleToCrown";
			var candleToCrownCurPurchaseCount = game.storeManager.GetDailyPurchasecount(candleToCrownSetId);;
			var candleToCrownBasePrice = 500;
			var candleToCrownPriceIncrease = 100 * candleToCrownCurPurchaseCount;
			// The exchange price grows by 100 per purchase today, e.g. 2 purchases give 500 + 200
			// = 700.
			var candleToCrownSetOffer = SkySpecialOffer.Create_v1(candleToCrownSetId, 1, -1, new LootChest(GetMergeCurrency(), new IdleNum(candleToCrownBasePrice + candleToCrownPriceIncrease), null), null,
				LootChest.ChestVoucher(100));
			candleToCrownSetOffer.boughtCount = candleToCrownCurPurchaseCount;

			var offerSetsList = new List<SkySpecialOfferSetBase>();
			offerSetsList.Add(offerSets);
			offerSetsList.Add(new SkySpecialOfferSetBase("MergeEventSpawnerSets", new StringParamLoc("Merge Event Spawners"), new SkySpecialOffer[]{offer1, offer2}, null, 1));
			offerSetsList.Add(new SkySpecialOfferSetBase("MergeCandleToCrownSet", new StringParamLoc("Merge Candles Exchange"), new SkySpecialOffer[]{candleToCrownSetOffer}, null, 1));
			return offerSetsList.ToArray();
		}

		/// <summary>
		/// Keeps series with more than one item, in their input order.
		/// </summary>
		List<string> GetUpgradableItemSeries(string[] itemSeries)
		{
			var generatedHouseSeries = new List<string>();
			for(int i= 0; i < itemSeries.Length; i++)
			{
				if(MBItemSeriesTemplate.GetById(itemSeries[i]).mbItemIds.Length > 1)
					generatedHouseSeries.Add(itemSeries[i]);
			}
			return generatedHouseSeries;
		}

		/// <summary>
		/// Returns the item at preferredIndex, or the last item when the series is shorter, e.g.
		/// index 0 for a one-item series; returns null for an empty series.
		/// </summary>
		string GetItemInSeriesBestEffort(string itemSeriesId, int preferredIndex)
		{
			MBItemSeriesTemplate series = MBItemSeriesTemplate.GetById(itemSeriesId);
			string id = null;
			for(int i = 0; i < series.mbItemIds.Length; i++)
			{
				id = series.mbItemIds[i];
				if(i == preferredIndex)
					break;
			}
			return id;
		}

		/// <summary>
		/// Adds the sprite asset that OnMergeEventEnd removes, so the two calls belong together.
		/// </summary>
		public virtual void OnMergeEventStart(HouseLogicContext context, MergeEventDef mergeDef)
		{
			ViewUIUtil.AddTextSpriteAsset(this.GetTextSpriteAsset());
		}

		public virtual void OnMergeEventEnd(HouseLogicContext context, MergeEventDef mergeDef)
		{
			ViewUIUtil.RemoveTextSpriteAsset(this.GetTextSpriteAsset());
		}

		/// <summary>
		/// Opening and closing both write the current server time in Unix seconds to the same key,
		/// so the stored value marks the latest open or close.
		/// </summary>
		public void OnEventOverlayOpen(BaseGame game)
		{
			game.mergeEventManager.SetDataStoreValue("MergeOverlayLastSeenAt", ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
		}
		
		public void OnEventOverlayClose(BaseGame game)
		{
			game.mergeEventManager.SetDataStoreValue("MergeOverlayLastSeenAt", ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
		}

		public long GetLastEventOverlayOpenAt(BaseGame game)
		{
			// Returns 0 if the overlay has never been opened or closed.
			return game.mergeEventManager.GetDataStoreValue("MergeOverlayLastSeenAt", (long)0);
		}

		/// <summary>
		/// (Internal) The currency look based off the actual currency spec - display wise
		/// </summary>
		protected string currencyText = null;
		/// <summary>
		/// Filled with the default sprite tag on first call; subclasses may override the method or
		/// preset the field.
		/// </summary>
		public virtual string GetCurrencyText()
		{
			if (this.currencyText == null)
				this.currencyText = "<sprite name=\"MergeCurrency\">";
			return this.currencyText;
		}

		/// <summary>
		/// This is the item that reflects the currency - display wise
		/// </summary>
		public abstract SpecType GetMergeCurrency();

		/// <summary>
		/// This is the item that we can export to the currency
		/// </summary>
		public abstract string GetCurrencyItemTemplateId();

		/// <summary>
		/// This is the item that is equivalent for a chest item.  Used for historical refundable item logic
		/// </summary>
		public abstract string GetMBItemChestSeriesId();

		/// <summary>
		/// This is the intro line for the initial crafting popup
		/// </summary>
		public abstract StringParamLoc GetTutorialIntroLine();

		/// <summary>
		/// This is the enter line for the initial crafting popup
		/// </summary>
		public abstract StringParamLoc GetTutorialEnterLine();

		/// <summary>
		/// This is what we will give for the boss orders
		/// </summary>
		public abstract LootChest[] GetBossOrderRewards(HouseGame game, int setIndex);
		
		/// <summary>
		/// The outfit box to feature
		/// </summary>
		public abstract string GetFeaturedOutfitBoxId();
		
		/// <summary>
		/// This is the current candies we will display to the user
		/// </summary>
		public abstract MergeOrderDef[] GetOrderDefs();
		
		/// <summary>
		/// Since we can choose for future events to have different # reqs per order, we pick the correct indexed item to have unit generation
		/// </summary>
		public abstract StringIntPair[] GetOrderUnitTemplatesBySets();

		/// <summary>
		/// These are the boss unit templates
		/// </summary>
		public abstract string[] GetBossUnitIds();

		/// <summary>
		/// The unit type related to the special order
		/// </summary>
		public abstract string GetSpecialOrderUnitTemplate();
		/// <summary>
		/// This is the generator to insert into when spawning in a new special order unit
		/// </summary>
		public abstract string GetSpecialOrderGeneratorSeriesId();

		/// <summary>
		/// The Name of the event to display
		/// </summary>
		public abstract string GetEventName();

		/// <summary>
		/// Icon to show in the HUD
		/// </summary>
		public abstract Miraren.SkyAssetPrefab GetHudIconPrefab();
		/// <summary>
		/// The HUD view prefab to spawn and use for this merge.  Will usually be a MergeCraftingView
		/// </summary>
		public abstract Miraren.SkyAssetPrefab GetEventViewPrefab();
		/// <summary>
		/// The HUD view to spawn and use for the merge event store button.  In Magic's case it's the slot view for the candy display
		/// </summary>
		public abstract Miraren.SkyAssetPrefab GetStoreButtonPrefab();

		/// <summary>
		/// The CHEST view to spawn and use for the merge event.  In Magic's case it's the specific view for the crafting/store
		/// </summary>
		public abstract SkyAssetPrefab GetStoreViewPrefab();

		protected abstract AssetData GetTextSpriteAsset();
		
		/// <summary>
		/// A view that will go in place of the cell background for when the locked cell is still visible
		/// </summary>
		public abstract SkyAssetPrefab GetLockedCellAsset();

		/// <summary>
		/// A view to show for grid cells where locked items are still visible
		/// </summary>
		public abstract SkyAssetPrefab GetLockedVisibleCellAsset();

		protected abstract SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType);

		/// <summary>
		/// Each size is cached after the first non-null result; a null from the handler leaves the
		/// cache empty, so the handler is asked again next time. Other icon types return null
		/// without calling it.
		/// </summary>
		public SkyAssetSprite GetCurrencySprite(ChestIconType iconType)
		{
			switch (iconType)
			{
				case ChestIconType.XSmall:
					return CurrencySprite_XSmall ?? (CurrencySprite_XSmall = HandleGetCurrencySprite(iconType));
				case ChestIconType.Small:
					return CurrencySprite_Small ?? (CurrencySprite_Small = HandleGetCurrencySprite(iconType));
				case ChestIconType.Large:
					return CurrencySprite_Large ?? (CurrencySprite_Large = HandleGetCurrencySprite(iconType));
				default:
					return null;
			}
		}

		/// <summary>
		/// Builds a new prefab descriptor on every call.
		/// </summary>
		public virtual SkyAssetPrefab GetLastChanceWarningDialogPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.Prefab, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");
		}
	}
}
