/*
 * Runs the harvest special guest's spice-digging minigame, from the guest's arrival to the final
 * reward. Each update drives the guest unit through its states: waiting for a click, an optional
 * intro dialog, a confirm dialog, then the game itself. The game generates a hex-style map of
 * cookie tiles with candy treasures hidden underneath. Every dig lowers tile hp, and a treasure is
 * revealed once all its cells are cleared. When digs run out, a continue dialog offers more digs
 * for an ad or for gems. When the game ends, the found treasure values are summed into a token
 * reward, with an optional multiplier. The tutorial and pause locks taken when the guest is
 * clicked are released only when the guest leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FixMath.NET;
using I2.Loc;
using RandomUtil;
using Miraren.Ads;
using Miraren.Loot;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.HarvestSpice;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;
namespace Miraren.TravellersCafe.Buff
{
	public class BuffHarvest : BuffLimitedVisit
	{
		public const int MAX_CHARGES = 3;

		/// <summary>
		/// Digs granted by an ad continue, and also the count the continue dialog shows while ads
		/// remain.
		/// </summary>
		private int watchAdsDigsCount = 3;

		/// <summary>
		/// Digs granted by a gem continue, which costs continueGemsCost.
		/// </summary>
		private int useGemsDigCount = 10;

		private int continueGemsCost = 60;

		/// <summary>
		/// Next id given to a generated candy treasure. It starts at 1, keeps rising across every
		/// map this buff instance generates, and RevealTreasure matches on it.
		/// </summary>
		private int treasureUUID = 1;

		public BuffHarvest() : base(14400, MAX_CHARGES)
		{
		}

		/// <summary>
		/// Does nothing unless the unit has an AIActionSpecialUnit that is not Completed. A unit
		/// with no state is first put into the wait-for-click state. Once it is clicked, the state
		/// is replaced straight away (dialog or setup), so later updates no longer match the
		/// clicked check and the locks are taken only once.
		/// </summary>
		public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
		{
			Unit unitByInstanceId = context.game.GetUnitByInstanceId(unitInstanceId);
			AIUnit aIUnit = context.ai.GetAIUnit(unitByInstanceId.instanceId);
			int aIActionIndexByType = aIUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
			if (aIActionIndexByType < 0)
			{
				return;
			}
			if ((aIUnit.GetAIActionByIndex(aIActionIndexByType) as AIActionSpecialUnit).status == AIActionStatus.Completed)
			{
				return;
			}
			if (unitByInstanceId.unitState == null)
			{
				unitByInstanceId.SetUnitState(new UnitStateSpecialWaitForClick());
				return;
			}
			if (unitByInstanceId.unitState is UnitStateSpecialWaitForClick && (unitByInstanceId.unitState as UnitStateSpecialWaitForClick).isClicked)
			{
				// Both locks use the key "BuffHarvest.Game", and HandleHarvestGuestLeaves releases
				// them with the same key, so the two calls must stay paired.
				context.ai.tutorialAI.IncTutorialLock("BuffHarvest.Game");
				context.ai.IncPauseLock("BuffHarvest.Game");
				// The intro conversation plays only while this guest is not yet unlocked. After
				// that, the click goes straight to the confirm dialog.
				if (!context.game.IsGuestUnlocked("HarvestSpecialUnitData"))
				{
					unitByInstanceId.SetUnitState(new UnitStateDialog());
					context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(), delegate
					{
						HandleSetStateConfirmationDialog(context, unitByInstanceId);
					}));
				}
				else
				{
					HandleSetStateConfirmationDialog(context, unitByInstanceId);
				}
			}
		}

		private HarvestSpiceTileSetCollection GetTileSetCollection()
		{
			return HarvestSpiceTileSetCollection.Instance;
		}

		/// <summary>
		/// Puts the unit in the setup state while the confirm dialog is open. Accepting starts the
		/// minigame, and rejecting ends the visit through the same path used after rewards.
		/// </summary>
		private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
		{
			unit.SetUnitState(new UnitStateSpecialUnitSetup());
			OpenConfirmDialog(delegate
			{
				HandleStateHarvestSpiceGame(context, unit);
			}, delegate
			{
				HandleHarvestGuestLeaves(context, unit);
			});
		}

		/// <summary>
		/// The state must be set before OpenGameOverlay, because the overlay reads the map from
		/// unit.unitState.
		/// </summary>
		private void HandleStateHarvestSpiceGame(GameLogicContext context, Unit unit)
		{
			GetTimesVisitedToday(context.game);
			HarvestSpiceMap map = GenerateHarvestSpiceMap(context.game, context.game.Random);
			ApplySuperFork(context.game, map);
			UnitStateHarvestSpiceGame unitStateHarvestSpiceGame = new UnitStateHarvestSpiceGame();
			unitStateHarvestSpiceGame.map = map;
			UnitStateHarvestSpiceGame unitState = unitStateHarvestSpiceGame;
			unit.SetUnitState(unitState);
			OpenGameOverlay(context, unit);
		}

		/// <summary>
		/// Clears the unit state, marks the special-unit action used and completed so OnBuffUpdate
		/// stops acting on it, and counts the visit. It then releases the locks taken in
		/// OnBuffUpdate. If the action is missing, it returns before releasing the locks.
		/// </summary>
		private void HandleHarvestGuestLeaves(GameLogicContext context, Unit unitOwner)
		{
			unitOwner.SetUnitState(null);
			AIUnit aIUnit = context.ai.GetAIUnit(unitOwner.instanceId);
			int aIActionIndexByType = aIUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
			if (aIActionIndexByType < 0)
			{
				return;
			}
			AIActionSpecialUnit aIActionSpecialUnit = aIUnit.GetAIActionByIndex(aIActionIndexByType) as AIActionSpecialUnit;
			aIActionSpecialUnit.isUsed = true;
			aIActionSpecialUnit.status = AIActionStatus.Completed;
			OnUnitVisitDone(context.game);
			context.ai.tutorialAI.DecTutorialLock("BuffHarvest.Game");
			context.ai.DecPauseLock("BuffHarvest.Game");
		}

		/// <summary>
		/// Uses one super fork consumable if any are held. The extra offsets are the neighbours of
		/// the origin that the regular bonus pattern does not already cover, so no cell is hit
		/// twice by one dig. The next three digs use them.
		/// </summary>
		private void ApplySuperFork(CoreGame game, HarvestSpiceMap map)
		{
			if (game.liveEventManager.GetConsumableCount((SpecType)851) > 0)
			{
				game.liveEventManager.ModifyConsumablesCount((SpecType)851, -1.0);
				Vector2Int[] adjacentPosDumb = map.GetAdjacentPosDumb(0, 0);
				map.superBonusDigPos = new List<Vector2Int>(adjacentPosDumb.Length);
				foreach (Vector2Int item in adjacentPosDumb)
				{
					if (!map.bonusDigPos.Contains(item))
					{
						map.superBonusDigPos.Add(item);
					}
				}
				map.superForkUseCount = 3;
			}
		}

		/// <summary>
		/// Builds a 5 by 11 map. The dig count is 10 plus the rounded perk value, so a perk worth 2
		/// gives 12 digs. Cookies are laid first, then candies are hidden.
		/// </summary>
		private HarvestSpiceMap GenerateHarvestSpiceMap(CoreGame game, RandomUtil.Generator random)
		{
			int width = 5;
			int height = 11;
			Vector2Int[] bonusDigPos = GenerateBonusDigPos(random);
			int numDigs = 10;
			int perkBonusDigs = game.CountPerkValue((SpecType)4004, LiveEventType.Harvest.ToString()).RoundToInt();
			HarvestSpiceMap harvestSpiceMap = new HarvestSpiceMap(width, height, numDigs + perkBonusDigs, 999, bonusDigPos);
			GenerateHarvestSpiceCookies(harvestSpiceMap, random);
			// Clears hiddenTreasures so the candies placed next are the only treasures, and candy
			// placement checks overlap only against these.
			harvestSpiceMap.hiddenTreasures.Clear();
			GenerateHarvestSpiceCandies(harvestSpiceMap, random);
			// The persisted generation count alternates the offer. An even count (including the
			// first map, count 0) gives 150% for an ad, and an odd count gives 200% for 60 gems.
			if (GetNumTimesMapGenerated(game) % 2 == 0)
			{
				harvestSpiceMap.finalTokenMul = Fix64Util.Percent(150);
				harvestSpiceMap.finalTokenMulCost = LootData.Chest.ChestWatchAd(SkyAdsCategory.AD_CategoryHourly);
			}
			else
			{
				harvestSpiceMap.finalTokenMul = Fix64Util.Percent(200);
				harvestSpiceMap.finalTokenMulCost = LootData.Chest.ChestGems(60.0);
			}
			IncTimesMapGenerated(game);
			return harvestSpiceMap;
		}

		/// <summary>
		/// Chooses one of four three-cell offset patterns relative to the dug cell, with the
		/// default case taking the fourth, and rotates it by a random number of 60-degree steps.
		/// Dig applies these offsets as the bonus hits of every dig.
		/// </summary>
		private Vector2Int[] GenerateBonusDigPos(RandomUtil.Generator random)
		{
			int patternIndex = random.Range(0, 4);
			Vector2Int[] array = null;
			switch (patternIndex)
			{
			case 0:
				array = new Vector2Int[3]
				{
					new Vector2Int(-1, 1),
					new Vector2Int(-1, 0),
					new Vector2Int(0, -1)
				};
				break;
			case 1:
				array = new Vector2Int[3]
				{
					new Vector2Int(-1, -1),
					new Vector2Int(-1, 1),
					new Vector2Int(1, 0)
				};
				break;
			case 2:
				array = new Vector2Int[3]
				{
					new Vector2Int(-1, 0),
					new Vector2Int(-1, -1),
					new Vector2Int(0, -1)
				};
				break;
			default:
				array = new Vector2Int[3]
				{
					new Vector2Int(-1, 0),
					new Vector2Int(1, 0),
					new Vector2Int(0, 2)
				};
				break;
			}
			int numRotations = random.Range(0, 6);
			List<Vector2Int> list = new List<Vector2Int>();
			foreach (Vector2Int vector2Int in array)
			{
				list.Add(HarvestSpiceUtil.RotateGrid(vector2Int.x, vector2Int.y, numRotations));
			}
			return list.ToArray();
		}

		/// <summary>
		/// Gives every map cell a cookie tile set and hp. First come 0 to 8 single cookies with 3
		/// hp, then one multi-cell special cookie, then regular cookies on all remaining cells.
		/// Cells are taken from a shuffled list, and each placed cell is removed from it, so no
		/// cell is assigned twice.
		/// </summary>
		private void GenerateHarvestSpiceCookies(HarvestSpiceMap map, RandomUtil.Generator random)
		{
			Fix64 r = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
			int numSingleCookies = 0;
			// The roll is cumulative against these thresholds. For example, r = 0.5 fails 20% and
			// 40% and stops at 60%, giving 4 single cookies; anything above 95% gives 8.
			if (r <= Fix64Util.Percent(20))
			{
				numSingleCookies = 0;
			}
			else if (r <= Fix64Util.Percent(40))
			{
				numSingleCookies = 3;
			}
			else if (r <= Fix64Util.Percent(60))
			{
				numSingleCookies = 4;
			}
			else if (r <= Fix64Util.Percent(80))
			{
				numSingleCookies = 5;
			}
			else if (r <= Fix64Util.Percent(90))
			{
				numSingleCookies = 6;
			}
			else if (r <= Fix64Util.Percent(95))
			{
				numSingleCookies = 7;
			}
			else
			{
				numSingleCookies = 8;
			}
			List<HarvestSpiceGrid> list = new List<HarvestSpiceGrid>();
			HarvestSpiceGrid[][] grids = map.grids;
			foreach (HarvestSpiceGrid[] row in grids)
			{
				foreach (HarvestSpiceGrid item in row)
				{
					list.Add(item);
				}
			}
			list = ArrayUtil.ShuffleList(list, random);
			for (int i = 0; i < numSingleCookies; i++)
			{
				HarvestSpiceGrid harvestSpiceGrid = list[0];
				list.RemoveAt(0);
				harvestSpiceGrid.maxHp = 3;
				harvestSpiceGrid.hp = harvestSpiceGrid.maxHp;
				HarvestSpiceCookieTileSet nextSpecialCookieBySize = GetTileSetCollection().GetNextSpecialCookieBySize(random, 1);
				harvestSpiceGrid.tileSetId = nextSpecialCookieBySize.id;
				harvestSpiceGrid.tileSetIndex = 0;
			}
			r = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
			if (r <= Fix64Util.Percent(100))
			{
				HarvestSpiceCookieTileSet specialCookie = GetTileSetCollection().GetNextSpecialCookieBySize(random, 2);
				int startIndex = -1;
				int rotation = -1;
				// rotations holds a single entry, 0, so each start cell is tried only in its
				// unrotated orientation.
				int[] rotations = new int[1];
				// Scans the shuffled free cells until one fits. A fit needs every on-map cell of
				// the shape to have no tile set yet, and at most one cell may fall off the map.
				for (int i = 0; i < list.Count && startIndex < 0; i++)
				{
					HarvestSpiceGrid startGrid = list[i];
					rotations = ArrayUtil.Shuffle(rotations, random);
					bool fits = true;
					int offGridCount = 0;
					for (int k = 0; k < rotations.Length; k++)
					{
						int candidateRotation = rotations[k];
						fits = true;
						offGridCount = 0;
						Vector2Int[] positions = specialCookie.positions;
						foreach (Vector2Int vector2Int in positions)
						{
							Vector2Int offset = HarvestSpiceUtil.RotateGrid(vector2Int.x, vector2Int.y, candidateRotation);
							Vector2Int cellPos = HarvestSpiceUtil.TranslateGrid(offset.x, offset.y, startGrid.pos.x, startGrid.pos.y);
							HarvestSpiceGrid grid = map.GetGrid(cellPos.x, cellPos.y);
							if (grid == null)
							{
								offGridCount++;
							}
							else if (grid.tileSetId != null)
							{
								fits = false;
								break;
							}
						}
						if (fits && offGridCount < 2)
						{
							startIndex = i;
							rotation = candidateRotation;
							break;
						}
					}
				}
				// If no start cell fits, no special cookie is placed, and its cells are left for
				// the regular fill below.
				if (startIndex >= 0)
				{
					HarvestSpiceGrid startGrid = list[startIndex];
					for (int i = 0; i < specialCookie.positions.Length; i++)
					{
						Vector2Int cookiePos = specialCookie.positions[i];
						Vector2Int offset = HarvestSpiceUtil.RotateGrid(cookiePos.x, cookiePos.y, rotation);
						Vector2Int cellPos = HarvestSpiceUtil.TranslateGrid(offset.x, offset.y, startGrid.pos.x, startGrid.pos.y);
						HarvestSpiceGrid grid = map.GetGrid(cellPos.x, cellPos.y);
						if (grid != null)
						{
							grid.maxHp = 2;
							grid.hp = grid.maxHp;
							grid.tileSetId = specialCookie.id;
							// tileSetIndex records which piece of the multi-cell shape this cell
							// shows.
							grid.tileSetIndex = i;
							list.Remove(grid);
						}
					}
				}
			}
			// The regular cookie type switches once, at a random point 20% to 80% along the
			// remaining list. With 40 cells and r = 0.5, cells 0 to 19 get one draw and cells 20
			// onward get a second draw, which may be the same tile set.
			r = Fix64Util.Range(random, Fix64Util.Percent(20), Fix64Util.Percent(80));
			int switchIndex = Fix64Util.RoundToInt(r * (Fix64)list.Count);
			HarvestSpiceCookieTileSet nextRegularCookie = GetTileSetCollection().GetNextRegularCookie(random);
			for (int i = 0; i < list.Count; i++)
			{
				if (i == switchIndex)
				{
					nextRegularCookie = GetTileSetCollection().GetNextRegularCookie(random);
				}
				list[i].maxHp = 2;
				list[i].hp = list[i].maxHp;
				list[i].tileSetId = nextRegularCookie.id;
				list[i].tileSetIndex = 0;
			}
		}

		/// <summary>
		/// Splits a random total size into candy parts of size 2 to 4 and places each part as a
		/// treasure. The split is retried up to 10 times to get at most four parts; if none
		/// succeeds, the last split is kept. The treasure values are then rescaled to a random
		/// target total.
		/// </summary>
		private void GenerateHarvestSpiceCandies(HarvestSpiceMap map, RandomUtil.Generator random)
		{
			int totalSize = random.Range(10, 13);
			List<int> list = new List<int>();
			for (int i = 0; i < 10; i++)
			{
				list.Clear();
				int sizeLeft = totalSize;
				while (sizeLeft > 0)
				{
					// The part size is capped by totalSize, the whole total, not by sizeLeft, the amount
					// still left. The last part can therefore overshoot, and the parts may sum to
					// more than totalSize; e.g. totalSize 10 could split as 4, 4, 3.
					int maxPartSize = Mathf.Min(4, totalSize);
					int partSize = random.Range(2, maxPartSize + 1);
					list.Add(partSize);
					sizeLeft -= partSize;
				}
				if (list.Count <= 4)
				{
					break;
				}
			}
			list = ArrayUtil.ShuffleList(list, random);
			int[] array = list.ToArray();
			int[] rotations = new int[6] { 0, 1, 2, 3, 4, 5 };
			array = ArrayUtil.Shuffle(array, random);
			List<HarvestSpiceGrid> cells = new List<HarvestSpiceGrid>();
			HarvestSpiceGrid[][] grids = map.grids;
			foreach (HarvestSpiceGrid[] row in grids)
			{
				foreach (HarvestSpiceGrid item in row)
				{
					cells.Add(item);
				}
			}
			// Starting at int.MaxValue forces a shuffle on first use. The list is reshuffled and
			// restarted whenever it runs out, so anchors keep coming across all parts.
			int cellIndex = int.MaxValue;
			for (int j = 0; j < array.Length; j++)
			{
				int tileSetSize = array[j];
				bool placed = false;
				// Each part gets up to 20 anchor cells, each tried in all six rotations in random
				// order. A part that fits nowhere is dropped, so fewer treasures than parts can be
				// placed.
				for (int k = 0; k < 20; k++)
				{
					if (placed)
					{
						break;
					}
					if (cellIndex >= cells.Count)
					{
						cells = ArrayUtil.ShuffleList(cells, random);
						cellIndex = 0;
					}
					// A new candy tile set is drawn for every anchor attempt, requested by the
					// part size less one.
					HarvestSpiceCandyTileSet nextCandyTileSetBySize = HarvestSpiceTileSetCollection.Instance.GetNextCandyTileSetBySize(random, tileSetSize - 1);
					HarvestSpiceGrid harvestSpiceGrid = cells[cellIndex++];
					rotations = ArrayUtil.Shuffle(rotations, random);
					foreach (int rotation in rotations)
					{
						List<Vector2Int> cellPositions = new List<Vector2Int>();
						Vector2Int[] positions = nextCandyTileSetBySize.positions;
						foreach (Vector2Int vector2Int in positions)
						{
							Vector2Int offset = HarvestSpiceUtil.RotateGrid(vector2Int.x, vector2Int.y, rotation);
							Vector2Int cellPos = HarvestSpiceUtil.TranslateGrid(offset.x, offset.y, harvestSpiceGrid.pos.x, harvestSpiceGrid.pos.y);
							cellPositions.Add(cellPos);
						}
						placed = true;
						foreach (Vector2Int cellPos in cellPositions)
						{
							// Rejects the rotation if any cell leaves the map or lies under an
							// already placed treasure, so treasures never overlap. Unlike the
							// cookie placement, no off-map cell is allowed here.
							if (cellPos.x < 0 || cellPos.x >= map.Width || cellPos.y < 0 || cellPos.y >= map.Height || map.IsHasHiddenTreasureOnGrid(cellPos.x, cellPos.y))
							{
								placed = false;
								break;
							}
						}
						if (placed)
						{
							// rotation * 60 stores the orientation in degrees, for example 3
							// becomes 180.
							HarvestSpiceTreasure item = new HarvestSpiceTreasure(treasureUUID++, cellPositions.ToArray(), rotation * 60, nextCandyTileSetBySize.value, nextCandyTileSetBySize.id);
							map.hiddenTreasures.Add(item);
							break;
						}
					}
				}
			}
			// Recorded before the values are rescaled and before any treasure is moved to
			// foundTreasures.
			map.totalStartingTreasures = map.hiddenTreasures.Count;
			int targetTotal = 1400;
			Fix64 r = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
			// Target token totals: 35% for 1400, 30% for 1500, 25% for 1600 and 10% for 1800.
			if (r <= Fix64Util.Percent(35))
			{
				targetTotal = 1400;
			}
			else if (r <= Fix64Util.Percent(65))
			{
				targetTotal = 1500;
			}
			else if (r <= Fix64Util.Percent(90))
			{
				targetTotal = 1600;
			}
			else
			{
				targetTotal = 1800;
			}
			int valueSum = 0;
			List<Fix64> weights = null;
			r = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
			// About one third of maps get no extra weights, one third a 75/125 pair, and the rest
			// a 66/66/166 trio. The list is padded with 1s and shuffled so the weights land on
			// random treasures. Extra weights beyond the treasure count are unused.
			if (r <= Fix64Util.Percent(33))
			{
				weights = new List<Fix64>();
			}
			else if (r <= Fix64Util.Percent(66))
			{
				weights = new List<Fix64>
				{
					Fix64Util.Percent(75),
					Fix64Util.Percent(125)
				};
			}
			else
			{
				weights = new List<Fix64>
				{
					Fix64Util.Percent(66),
					Fix64Util.Percent(66),
					Fix64Util.Percent(166)
				};
			}
			while (weights.Count < map.hiddenTreasures.Count)
			{
				weights.Add(Fix64.One);
			}
			weights = ArrayUtil.ShuffleList(weights, random);
			for (int i = 0; i < map.hiddenTreasures.Count; i++)
			{
				HarvestSpiceTreasure harvestSpiceTreasure = map.hiddenTreasures[i];
				// First pass applies the shuffled weights, and the second pass needs their sum in
				// valueSum. With no treasures placed, valueSum stays 0 and the second loop never runs, so
				// there is no division by zero.
				harvestSpiceTreasure.value = Fix64Util.RoundToInt((Fix64)harvestSpiceTreasure.value * weights[i]);
				valueSum += harvestSpiceTreasure.value;
			}
			// Rescales each weighted value in proportion to reach targetTotal. For example, three
			// values of 100 weighted to 66, 66 and 166 sum to 298; with a target of 1500 they
			// become about 332, 332 and 836, summing to roughly 1500 after rounding.
			for (int i = 0; i < map.hiddenTreasures.Count; i++)
			{
				HarvestSpiceTreasure harvestSpiceTreasure = map.hiddenTreasures[i];
				harvestSpiceTreasure.value = Fix64Util.RoundToInt((Fix64)targetTotal * (Fix64)harvestSpiceTreasure.value / (Fix64)valueSum);
			}
		}

		/// <summary>
		/// Requires at least one dig left and throws otherwise. The dug cell loses 2 hp and each
		/// bonus offset cell loses 1, floored at 0; off-map offsets are skipped. A 2-hp cookie is
		/// cleared by one direct dig, and a 3-hp single cookie needs another hit. The returned
		/// cells go to the view.
		/// </summary>
		private List<HarvestSpiceGrid> Dig(HarvestSpiceMap map, Vector2Int digPos, out bool isSuperDig)
		{
			if (map.numDigsLeft <= 0)
			{
				throw new UnityException("BuffHarvest.Dig out of digs!");
			}
			isSuperDig = false;
			List<HarvestSpiceGrid> list = new List<HarvestSpiceGrid>();
			HarvestSpiceGrid grid = map.GetGrid(digPos.x, digPos.y);
			if (grid != null)
			{
				grid.hp = (short)Mathf.Max(0, grid.hp - 2);
				list.Add(grid);
			}
			List<Vector2Int> bonusOffsets = new List<Vector2Int>();
			bonusOffsets.AddRange(map.bonusDigPos);
			// While super fork uses remain, this dig also hits the extra offsets, uses up one of
			// them, and reports itself as a super dig.
			if (map.superForkUseCount > 0)
			{
				bonusOffsets.AddRange(map.superBonusDigPos);
				map.superForkUseCount--;
				isSuperDig = true;
			}
			foreach (Vector2Int item in bonusOffsets)
			{
				Vector2Int offset = HarvestSpiceUtil.TranslateGrid(item.x, item.y, digPos.x, digPos.y);
				grid = map.GetGrid(offset.x, offset.y);
				if (grid != null)
				{
					grid.hp = (short)Mathf.Max(0, grid.hp - 1);
					list.Add(grid);
				}
			}
			map.numDigsLeft = Mathf.Max(0, map.numDigsLeft - 1);
			return list;
		}

		/// <summary>
		/// A treasure counts as revealed once every one of its cells is either off the map or at 0
		/// hp. It only reads the map; RevealTreasure does the moving.
		/// </summary>
		private List<HarvestSpiceTreasure> GetTreasuresRevealed(HarvestSpiceMap map)
		{
			List<HarvestSpiceTreasure> list = new List<HarvestSpiceTreasure>();
			foreach (HarvestSpiceTreasure hiddenTreasure in map.hiddenTreasures)
			{
				bool revealed = true;
				Vector2Int[] pos = hiddenTreasure.pos;
				foreach (Vector2Int vector2Int in pos)
				{
					HarvestSpiceGrid grid = map.GetGrid(vector2Int.x, vector2Int.y);
					if (grid != null && grid.hp > 0)
					{
						revealed = false;
						break;
					}
				}
				if (revealed)
				{
					list.Add(hiddenTreasure);
				}
			}
			return list;
		}

		/// <summary>
		/// Moves the treasure with the given id from hidden to found. Since revealed treasures
		/// leave the hidden list, GetTreasuresRevealed never returns the same treasure twice.
		/// </summary>
		private void RevealTreasure(HarvestSpiceMap map, int treasureUUID)
		{
			for (int i = 0; i < map.hiddenTreasures.Count; i++)
			{
				if (map.hiddenTreasures[i].treasureUUID == treasureUUID)
				{
					map.foundTreasures.Add(map.hiddenTreasures[i]);
					map.hiddenTreasures.RemoveAt(i);
					break;
				}
			}
		}

		private void OnGameDone(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
		{
			context.view.StartCoroutine(HandleRewardGain(context, overlay, unit));
		}

		private SpecialGuestConfirmDialog OpenConfirmDialog(Action acceptedCallback, Action rejectedCallback)
		{
			SpecialGuestConfirmDialog specialGuestConfirmDialog = SpecialGuestViewUtil.InstantiateConfirmDialog(new SkyAssetPrefab(AssetLoadType.Resources, "liveevent/staticstore/harvestspice/prefabs", "HarvestSpiceConfirmDialog"), acceptedCallback, rejectedCallback);
			specialGuestConfirmDialog.descText.SetText(new StringParamLoc(ScriptLocalization.LiveEvent_HarvestSpice.HowToPlay3, ((SpecType)604).ToNameString()));
			specialGuestConfirmDialog.Open();
			return specialGuestConfirmDialog;
		}

		/// <summary>
		/// Builds the overlay from the game state already on the unit and wires dig requests back
		/// to this buff.
		/// </summary>
		private void OpenGameOverlay(GameLogicContext context, Unit unit)
		{
			SkyAssetPrefab overlayPrefab = new SkyAssetPrefab(AssetLoadType.Resources, "liveevent/staticstore/harvestspice/prefabs", "HarvestSpiceGameOverlay");
			HarvestSpiceGameOverlay overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<HarvestSpiceGameOverlay>(overlayPrefab);
			overlay.Initialize(context.game, context.view, unit.unitState as UnitStateHarvestSpiceGame);
			overlay.Open();
			overlay.viewDigRequested -= delegate(Vector2Int digPos)
			{
				OnViewDigRequested(context, overlay, unit, digPos);
			};
			overlay.viewDigRequested += delegate(Vector2Int digPos)
			{
				OnViewDigRequested(context, overlay, unit, digPos);
			};
		}

		private void OnViewDigRequested(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit, Vector2Int digPos)
		{
			overlay.StartCoroutine(HandleViewDigRequested(context, overlay, unit, digPos));
		}

		/// <summary>
		/// Applies the dig to the model, lets the view show it, then moves every newly revealed
		/// treasure to found. All reveal animations start together and are awaited one by one.
		/// After that the game either ends (no treasures hidden) or, after a 0.75 s pause, offers a
		/// continue (no digs left). Otherwise it waits for the next dig request.
		/// </summary>
		private IEnumerator HandleViewDigRequested(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit, Vector2Int digPos)
		{
			UnitStateHarvestSpiceGame gameState = unit.unitState as UnitStateHarvestSpiceGame;
			bool isSuperDig;
			List<HarvestSpiceGrid> digGrids = Dig(gameState.map, digPos, out isSuperDig);
			HarvestSpiceGameOverlayController.OnModelDigDone(context.game, context.view, overlay, gameState.map, digPos, digGrids, isSuperDig);
			List<HarvestSpiceTreasure> revealedTreasures = GetTreasuresRevealed(gameState.map);
			if (revealedTreasures != null && revealedTreasures.Count != 0)
			{
				List<Coroutine> revealCoroutines = ListPool<Coroutine>.Get();
				foreach (HarvestSpiceTreasure item in revealedTreasures)
				{
					RevealTreasure(gameState.map, item.treasureUUID);
					revealCoroutines.Add(overlay.StartCoroutine(HarvestSpiceGameOverlayController.OnModelTreasureRevealed(context.game, context.view, overlay, gameState.map, item)));
				}
				foreach (Coroutine revealCoroutine in revealCoroutines)
				{
					yield return revealCoroutine;
				}
				ListPool<Coroutine>.Release(revealCoroutines);
			}
			if (gameState.map.hiddenTreasures.Count == 0)
			{
				OnGameDone(context, overlay, unit);
			}
			else if (gameState.map.numDigsLeft <= 0 && gameState.map.hiddenTreasures.Count > 0)
			{
				yield return new WaitForSeconds(0.75f);
				OpenContinueDialog(context, overlay, unit);
			}
		}

		/// <summary>
		/// Shows found and missed candies. The ad option shows watchAdsDigsCount only while ads
		/// remain, and 0 otherwise. Cancelling ends the game and goes to the reward step with the
		/// treasures found so far.
		/// </summary>
		private void OpenContinueDialog(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
		{
			UnitStateHarvestSpiceGame unitStateHarvestSpiceGame = unit.unitState as UnitStateHarvestSpiceGame;
			HarvestSpiceMissedCandiesDialog dialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<HarvestSpiceMissedCandiesDialog>(overlay.missedCandiesDialogPrefab);
			dialog.Initialize(context.game, context.view, unitStateHarvestSpiceGame.map.foundTreasures, unitStateHarvestSpiceGame.map.hiddenTreasures, (unitStateHarvestSpiceGame.map.numAdsRemain > 0) ? watchAdsDigsCount : 0, useGemsDigCount, LootData.Chest.ChestGems(continueGemsCost));
			dialog.Open();
			dialog.onWatchAdsButtonClick -= delegate
			{
				OnViewWatchAdsToContinueRequested(context, unit, overlay, dialog);
			};
			dialog.onWatchAdsButtonClick += delegate
			{
				OnViewWatchAdsToContinueRequested(context, unit, overlay, dialog);
			};
			dialog.onUseGemsButtonClick -= delegate
			{
				OnViewUseGemsToContinueRequested(context, unit, overlay, dialog);
			};
			dialog.onUseGemsButtonClick += delegate
			{
				OnViewUseGemsToContinueRequested(context, unit, overlay, dialog);
			};
			dialog.onCancel -= delegate
			{
				OnGameDone(context, overlay, unit);
			};
			dialog.onCancel += delegate
			{
				OnGameDone(context, overlay, unit);
			};
		}

		/// <summary>
		/// Throws if no ads remain. A failed or skipped ad changes nothing and leaves the dialog
		/// open. A successful one uses up an ad and sets the dig count, rather than adding to it,
		/// which is 0 when this dialog is shown.
		/// </summary>
		private void OnViewWatchAdsToContinueRequested(GameLogicContext context, Unit unit, HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
		{
			if ((unit.unitState as UnitStateHarvestSpiceGame).map.numAdsRemain <= 0)
			{
				throw new UnityException("BuffHarvest.OnWatchAdsToContinue Cannot watch ads!");
			}
			context.ai.WatchAd("SpecialGuest_Harvest", SkyAdsCategory.BUFF_Lucky, delegate(bool result)
			{
				if (result)
				{
					UnitStateHarvestSpiceGame unitStateHarvestSpiceGame = unit.unitState as UnitStateHarvestSpiceGame;
					unitStateHarvestSpiceGame.map.numAdsRemain--;
					unitStateHarvestSpiceGame.map.numDigsLeft = watchAdsDigsCount;
					OnContinue(context, unit, overlay, dialog);
				}
			});
		}

		/// <summary>
		/// Throws when the resource count is below continueGemsCost. Otherwise it sets the dig
		/// count to useGemsDigCount, charges the cost and resumes the game.
		/// </summary>
		private void OnViewUseGemsToContinueRequested(GameLogicContext context, Unit unit, HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
		{
			if (context.game.GetResourceCount((SpecType)2) < continueGemsCost)
			{
				throw new UnityException("BuffHarvest.OnUseGemsToContinue Not enough gems!");
			}
			if (dialog != null)
			{
				dialog.IsContinue = true;
				dialog.Close();
			}
			(unit.unitState as UnitStateHarvestSpiceGame).map.numDigsLeft = useGemsDigCount;
			context.game.ConsumeCost(LootData.Chest.ChestGems(continueGemsCost));
			OnContinue(context, unit, overlay, dialog);
		}

		private void OnContinue(GameLogicContext context, Unit unit, HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
		{
			HarvestSpiceMissedCandiesDialogController.OnContinue(dialog);
			HarvestSpiceGameOverlayController.OnContinue(context.game, context.view, overlay, unit.unitState as UnitStateHarvestSpiceGame);
		}

		/// <summary>
		/// Sums the found treasure values into a token chest and waits for the collect dialog's
		/// choice. The three callbacks set dialogState: watch ad, pay (only when affordable,
		/// otherwise the store opens and the wait goes on), or decline. It then plays the loot
		/// animations, ends the visit and grants the loot last.
		/// </summary>
		private IEnumerator HandleRewardGain(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
		{
			UnitStateHarvestSpiceGame gameState = unit.unitState as UnitStateHarvestSpiceGame;
			int totalTokens = 0;
			foreach (HarvestSpiceTreasure foundTreasure in gameState.map.foundTreasures)
			{
				totalTokens += foundTreasure.value;
			}
			LootData.Chest finalReward = LootData.Chest.ChestEventTokenHarvest(totalTokens);
			bool isWatchAdSuccess = false;
			// 0 means waiting, 1 means the ad finished, 2 means paid with gems and -1 means
			// declined. The multiplier applies for gems, or for an ad only when it succeeded.
			int dialogState = 0;
			// Ad and gem payment are both needed for the multiplier. A failed ad still sets state
			// 1, so the flow moves on without the multiplier instead of waiting forever.
			HarvestSpiceGameOverlayController.OpenCollectRewardsDialog(context.game, context.view, new SkyAssetPrefab(AssetLoadType.Resources, "liveevent/staticstore/harvestspice/prefabs", "HarvestSpiceCollectRewardsDialog"), finalReward, (float)gameState.map.finalTokenMul, gameState.map.finalTokenMulCost, delegate
			{
				context.ai.WatchAd("SpecialGuest_Harvest", SkyAdsCategory.BUFF_Lucky, delegate(bool result)
				{
					isWatchAdSuccess = result;
					dialogState = 1;
				});
			}, delegate
			{
				if (context.game.IsHaveEnough(gameState.map.finalTokenMulCost))
				{
					dialogState = 2;
				}
				else
				{
					StoreOverlayController.OpenStoreByChestWhenNotEnough(context.game, context.view, gameState.map.finalTokenMulCost);
				}
			}, delegate
			{
				dialogState = -1;
			});
			while (dialogState == 0)
			{
				yield return null;
			}
			if (dialogState == 2)
			{
				context.game.ConsumeCost(gameState.map.finalTokenMulCost);
			}
			if (dialogState == 2 || (dialogState == 1 && isWatchAdSuccess))
			{
				// For example, 900 tokens with a 150% multiplier become 1350.
				finalReward.dropCount *= (double)(float)gameState.map.finalTokenMul;
			}
			bool isLootGainDone = false;
			LootGainSubView lootGainSubView = context.view.GetSubView<LootGainSubView>();
			lootGainSubView.PlayLootGain(context.game, context.view, finalReward, null, default(LootGainSubView.LootGainOverlayOptions), false, default(LootGainSubView.FlyupOptions), delegate
			{
				isLootGainDone = true;
			});
			while (!isLootGainDone)
			{
				yield return null;
			}
			// The overlay is closed and the visit is ended, releasing the locks, before the
			// optional fly-up animation and before the loot is granted.
			overlay.Close();
			HandleHarvestGuestLeaves(context, unit);
			if (lootGainSubView.IsSupportFlyUpLootGain(finalReward))
			{
				isLootGainDone = false;
				lootGainSubView.PlayFlyUpLootGain(context.view, finalReward, null, default(LootGainSubView.FlyupOptions), delegate
				{
					isLootGainDone = true;
				});
				while (!isLootGainDone)
				{
					yield return null;
				}
			}
			context.game.GrantLoot(finalReward);
		}

		private DialogSequence GetIntroDialogSequence()
		{
			return DialogSequence.Create(DialogMessage.Create("HarvestSpecialUnitData", UnitSpeechBubble.Position.CenterRight, ScriptLocalization.SpecialGuestDialog_Harvest.A_HumpphreySacrifices), DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.CenterLeft, ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes), DialogMessage.Create("HarvestSpecialUnitData", UnitSpeechBubble.Position.CenterRight, ScriptLocalization.SpecialGuestDialog_Harvest.C_HumphreyWorms), DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.CenterLeft, ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes), DialogMessage.Create("HarvestSpecialUnitData", UnitSpeechBubble.Position.CenterRight, ScriptLocalization.SpecialGuestDialog_Harvest.E_HumphreyBears), DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.CenterLeft, ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes), DialogMessage.Create("HarvestSpecialUnitData", UnitSpeechBubble.Position.CenterRight, ScriptLocalization.SpecialGuestDialog_Harvest.G_HumphreyBegin));
		}

		/// <summary>
		/// Returns 0 for every charge count.
		/// </summary>
		protected override int GetCDSecByCharges(RandomUtil.Generator random, short numCharges)
		{
			return 0;
		}

		/// <summary>
		/// Reads the count of maps generated so far, which is stored in the live event data store
		/// and so persists between visits. It is 0 when the key is not set.
		/// </summary>
		protected int GetNumTimesMapGenerated(CoreGame game)
		{
			return game.liveEventManager.GetDataStoreValue("BuffHarvest.MapGenerationTimes", 0);
		}

		/// <summary>
		/// Adds one to the stored count. GenerateHarvestSpiceMap calls it after choosing the
		/// multiplier offer, so the next map gets the other offer.
		/// </summary>
		protected void IncTimesMapGenerated(CoreGame game)
		{
			int dataStoreValue = game.liveEventManager.GetDataStoreValue("BuffHarvest.MapGenerationTimes", 0);
			game.liveEventManager.SetDataStoreValue("BuffHarvest.MapGenerationTimes", dataStoreValue + 1);
		}
	}
}
