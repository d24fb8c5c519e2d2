/*
 * Runs a limited-visit special guest that offers a dig-for-candy minigame. OnBuffUpdate polls the
 * guest's special AI action and waits for a click, may first play an intro dialog, and then shows
 * a confirmation dialog; accepting it builds a HarvestSpiceMap and opens the game overlay. The map
 * is a 5 by 11 grid of cookie tiles with hit points, laid over hidden candy treasures whose values
 * are scaled to a rolled total. Each dig lowers hit points at the tapped cell and at fixed bonus
 * offsets, and a treasure is found once all its cells reach zero. All game state lives in the
 * UnitStateWinterGame on the unit, which every handler reads back through unit.unitState. When no
 * treasures remain, or the player stops after running out of digs, a reward dialog may multiply
 * the token payout before loot is granted and the guest leaves.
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
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent.HarvestSpice;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff;

public class BuffWinter : BuffLimitedVisit
{
    /// <summary>
    /// Charge count passed to the BuffLimitedVisit base constructor along with 14400;
    /// GetCDSecByCharges below ignores the charge count when asked for a cooldown.
    /// </summary>
    public const int MAX_CHARGES = 3;

    /// <summary>
    /// Digs restored by one watched ad on the continue dialog; the dialog is told 0 instead once
    /// map.numAdsRemain reaches zero.
    /// </summary>
    private int watchAdsDigsCount = 3;

    /// <summary>
    /// Digs restored when the player pays gems to continue; the value replaces numDigsLeft rather
    /// than adding to it.
    /// </summary>
    private int useGemsDigCount = 10;

    /// <summary>
    /// Gem price of a continue, used for the affordability check that throws, for the cost actually
    /// consumed, and for the price shown in the continue dialog.
    /// </summary>
    private int continueGemsCost = 60;

    /// <summary>
    /// Next id for a placed candy treasure; it is post-incremented per placement and never reset,
    /// so ids stay unique across every map this buff instance generates, which RevealTreasure
    /// relies on when matching by id.
    /// </summary>
    private int treasureUUID = 1;

    public BuffWinter()
        : base(14400, MAX_CHARGES)
    {
    }

    /// <summary>
    /// Called on every update; it moves the guest only from no state into
    /// UnitStateSpecialWaitForClick and, once clicked, out of it. Because the clicked branch
    /// immediately replaces the wait state with a dialog or setup state, later updates fail the
    /// type check and return, so the locks are taken only once per visit.
    /// </summary>
    public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
    {
        Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
        AIUnit aiUnit = context.ai.GetAIUnit(unit.instanceId);
        int actionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
        // No special action, or one already finished, means there is no pending minigame for this
        // unit.
        if (actionIndex < 0)
        {
            return;
        }
        AIActionSpecialUnit specialAction = aiUnit.GetAIActionByIndex(actionIndex) as AIActionSpecialUnit;
        if (specialAction.status == AIActionStatus.Finish)
        {
            return;
        }
        // The first update after the guest arrives installs the wait state and returns; the click
        // is checked on later updates.
        if (unit.unitState == null)
        {
            unit.SetUnitState(new UnitStateSpecialWaitForClick());
            return;
        }
        if (!(unit.unitState is UnitStateSpecialWaitForClick))
        {
            return;
        }
        UnitStateSpecialWaitForClick waitState = unit.unitState as UnitStateSpecialWaitForClick;
        if (!waitState.isClicked)
        {
            return;
        }
        // Both locks use the key "BuffWinter.Game" and are released with the same key in
        // HandleWinterGuestLeaves, whether the player declines or finishes.
        context.ai.tutorialAI.IncTutorialLock("BuffWinter.Game");
        context.ai.IncPauseLock("BuffWinter.Game");
        // First-time guests see the intro sequence before the confirmation; UnitStateDialog is set
        // meanwhile so this method keeps returning early while the coroutine runs.
        if (!context.game.IsGuestUnlocked("WinterSpecialUnitData"))
        {
            unit.SetUnitState(new UnitStateDialog());
            context.view.StartCoroutine(IntroDialog(context, GetIntroDialogSequence(), delegate
            {
                HandleSetStateConfirmationDialog(context, unit);
            }));
        }
        else
        {
            HandleSetStateConfirmationDialog(context, unit);
        }
    }

    /// <summary>
    /// Cookie tiles come from this Winter collection, while candy tile sets are drawn from the
    /// shared HarvestSpiceTileSetCollection instead.
    /// </summary>
    private HarvestSpiceTileSetCollection GetTileSetCollection()
    {
        return WinterTileSetCollection.Instance;
    }

    /// <summary>
    /// The setup state keeps OnBuffUpdate from re-entering while the confirmation dialog is open.
    /// Accept starts the game, and reject sends the guest away, which releases the locks.
    /// </summary>
    private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
    {
        unit.SetUnitState(new UnitStateSpecialUnitSetup());
        OpenConfirmDialog(delegate
        {
            HandleStateWinterGame(context, unit);
        }, delegate
        {
            HandleWinterGuestLeaves(context, unit);
        });
    }

    /// <summary>
    /// The map is generated and the super fork applied before the state is stored. The state is set
    /// before OpenGameOverlay because the overlay is initialized from unit.unitState.
    /// </summary>
    private void HandleStateWinterGame(GameLogicContext context, Unit unit)
    {
        HarvestSpiceMap map = GenerateHarvestSpiceMap(context.game, context.game.Random);
        ApplySuperFork(context.game, map);
        UnitStateWinterGame unitState = new UnitStateWinterGame
        {
            map = map
        };
        unit.SetUnitState(unitState);
        OpenGameOverlay(context, unit);
    }

    /// <summary>
    /// Ends the visit. Clearing the state and marking the special action used and finished makes
    /// OnBuffUpdate return early on later updates, and the locks taken on click are released last.
    /// </summary>
    private void HandleWinterGuestLeaves(GameLogicContext context, Unit unitOwner)
    {
        unitOwner.SetUnitState(null);
        AIUnit aiUnit = context.ai.GetAIUnit(unitOwner.instanceId);
        int actionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
        if (actionIndex < 0)
        {
            return;
        }
        AIActionSpecialUnit specialAction = aiUnit.GetAIActionByIndex(actionIndex) as AIActionSpecialUnit;
        specialAction.isUsed = true;
        specialAction.status = AIActionStatus.Finish;
        OnUnitVisitDone(context.game);
        context.ai.tutorialAI.DecTutorialLock("BuffWinter.Game");
        context.ai.DecPauseLock("BuffWinter.Game");
    }

    /// <summary>
    /// Spends one super fork consumable, if any is held, to widen the next three digs. The extra
    /// offsets are the cells adjacent to the origin, minus any already in bonusDigPos, so no
    /// neighbour is hit twice by one dig. Dig adds them while superForkUseCount is positive and
    /// decrements it each time.
    /// </summary>
    private void ApplySuperFork(Core.CoreGame game, HarvestSpiceMap map)
    {
        if (game.liveEventManager.GetConsumableCount(SpecType.CONSUMABLE_SUPER_FORK) > 0)
        {
            game.liveEventManager.ModifyConsumablesCount(SpecType.CONSUMABLE_SUPER_FORK, -new SkyNum(1.0));
            Vector2Int[] adjacentPositions = map.GetAdjacentPosDumb(0, 0);
            map.superBonusDigPos = new List<Vector2Int>(adjacentPositions.Length);
            foreach (Vector2Int adjacentPos in adjacentPositions)
            {
                if (!map.bonusDigPos.Contains(adjacentPos))
                {
                    map.superBonusDigPos.Add(adjacentPos);
                }
            }
            map.superForkUseCount = 3;
        }
    }

    /// <summary>
    /// Builds a 5 by 11 map with 10 digs plus the rounded PERK_WINTER_DIGS perk value; a perk value
    /// of 2 gives 12 digs. Cookies are laid first, and hiddenTreasures is emptied before the
    /// candies are placed, so only the candies generated here remain.
    /// </summary>
    private HarvestSpiceMap GenerateHarvestSpiceMap(Core.CoreGame game, Generator random)
    {
        int width = 5;
        int height = 11;
        Vector2Int[] bonusDigs = GenerateBonusDigPos(random);
        int baseDigs = 10;
        int perkDigs = game.CountPerkValue(SpecType.PERK_WINTER_DIGS, LiveEventType.Winter.ToString()).RoundToInt();
        HarvestSpiceMap harvestSpiceMap = new HarvestSpiceMap(width, height, baseDigs + perkDigs, 999, bonusDigs);
        GenerateWinterCookies(harvestSpiceMap, random);
        harvestSpiceMap.hiddenTreasures.Clear();
        GenerateWinterCandies(harvestSpiceMap, random);
        // The final multiplier offer alternates by the persistent generation count. Counts 0, 2, 4
        // and so on get 150% for an ad, and odd counts get 200% for 60 gems. The count is
        // incremented afterwards, so consecutive maps alternate.
        if (GetNumTimesMapGenerated(game) % 2 == 0)
        {
            harvestSpiceMap.finalTokenMul = Fix64Util.Percent(150);
            harvestSpiceMap.finalTokenMulCost = LootData.Chest.ChestWatchAd(SkyAdsCategory.Default);
        }
        else
        {
            harvestSpiceMap.finalTokenMul = Fix64Util.Percent(200);
            harvestSpiceMap.finalTokenMulCost = LootData.Chest.ChestGems(60);
        }
        IncTimesMapGenerated(game);
        return harvestSpiceMap;
    }

    /// <summary>
    /// Picks one of four three-offset bonus patterns and rotates all three offsets by the same
    /// random rotation index. The offsets are relative to the dig position and are applied in Dig;
    /// the default branch handles any result other than 0, 1 and 2.
    /// </summary>
    private Vector2Int[] GenerateBonusDigPos(Generator random)
    {
        int pattern = random.Range(0, 4);
        Vector2Int[] offsets = null;
        switch (pattern)
        {
            case 0:
                offsets = new Vector2Int[3]
                {
                    new Vector2Int(-1, 1),
                    new Vector2Int(-1, 0),
                    new Vector2Int(0, -1)
                };
                break;
            case 1:
                offsets = new Vector2Int[3]
                {
                    new Vector2Int(-1, -1),
                    new Vector2Int(-1, 1),
                    new Vector2Int(1, 0)
                };
                break;
            case 2:
                offsets = new Vector2Int[3]
                {
                    new Vector2Int(-1, 0),
                    new Vector2Int(-1, -1),
                    new Vector2Int(0, -1)
                };
                break;
            default:
                offsets = new Vector2Int[3]
                {
                    new Vector2Int(-1, 0),
                    new Vector2Int(1, 0),
                    new Vector2Int(0, 2)
                };
                break;
        }
        // Uses the same rotation index space as candy placement, which tries indices 0 to 5 and
        // records rotation * 60 as the angle.
        int rotation = random.Range(0, 6);
        List<Vector2Int> result = new List<Vector2Int>();
        foreach (Vector2Int offset in offsets)
        {
            result.Add(HarvestSpiceUtil.RotateGrid(offset.x, offset.y, rotation));
        }
        return result.ToArray();
    }

    /// <summary>
    /// Fills every cell with a cookie tile in three passes over one shuffled list of grids:
    /// single-cell special cookies with 3 hp, then one multi-cell big cookie with 2 hp per cell,
    /// then regular cookies with 2 hp on every cell still free. Each pass removes what it claims
    /// from freeGrids, so no cell is assigned twice.
    /// </summary>
    private void GenerateWinterCookies(HarvestSpiceMap map, Generator random)
    {
        Fix64 roll = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
        int specialCookieCount = 0;
        // Maps the roll to a special cookie count: up to 20% gives 0, up to 40% gives 3, 60% gives
        // 4, 80% gives 5, 90% gives 6, 95% gives 7, and anything above gives 8. For example, a
        // roll of 0.85 gives 6.
        specialCookieCount = ((!(roll <= Fix64Util.Percent(20))) ? ((!(roll <= Fix64Util.Percent(40))) ? ((!(roll <= Fix64Util.Percent(60))) ? ((!(roll <= Fix64Util.Percent(80))) ? ((!(roll <= Fix64Util.Percent(90))) ? ((!(roll <= Fix64Util.Percent(95))) ? 8 : 7) : 6) : 5) : 4) : 3) : 0);
        List<HarvestSpiceGrid> freeGrids = new List<HarvestSpiceGrid>();
        foreach (HarvestSpiceGrid[] row in map.grids)
        {
            foreach (HarvestSpiceGrid cell in row)
            {
                freeGrids.Add(cell);
            }
        }
        // Taking cells from the front of the shuffled list puts the special cookies at random
        // positions.
        freeGrids = ArrayUtil.ShuffleList(freeGrids, random);
        for (int i = 0; i < specialCookieCount; i++)
        {
            HarvestSpiceGrid grid = freeGrids[0];
            freeGrids.RemoveAt(0);
            grid.maxHp = 3;
            grid.hp = grid.maxHp;
            HarvestSpiceCookieTileSet cookieTileSet = GetTileSetCollection().GetNextSpecialCookieBySize(random, 1);
            grid.tileSetId = cookieTileSet.id;
            grid.tileSetIndex = 0;
        }
        roll = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
        if (roll <= Fix64Util.Percent(100))
        {
            HarvestSpiceCookieTileSet bigCookieTileSet = GetTileSetCollection().GetNextSpecialCookieBySize(random, 2);
            int anchorIndex = -1;
            int anchorRotation = -1;
            // rotations holds a single 0, so the shuffle leaves it unchanged and the big cookie is
            // only tried in its unrotated orientation.
            int[] rotations = new int[1];
            // Scans free grids in shuffled order and stops at the first anchor where no projected
            // cell is already claimed by a special cookie and at most one cell falls off the map.
            // If no anchor fits, no big cookie is placed.
            for (int k = 0; k < freeGrids.Count && anchorIndex < 0; k++)
            {
                HarvestSpiceGrid anchor = freeGrids[k];
                rotations = ArrayUtil.Shuffle(rotations, random);
                bool fits = true;
                int outsideCount = 0;
                foreach (int rotation in rotations)
                {
                    fits = true;
                    outsideCount = 0;
                    foreach (Vector2Int offset in bigCookieTileSet.positions)
                    {
                        Vector2Int rotated = HarvestSpiceUtil.RotateGrid(offset.x, offset.y, rotation);
                        Vector2Int target = HarvestSpiceUtil.TranslateGrid(rotated.x, rotated.y, anchor.pos.x, anchor.pos.y);
                        HarvestSpiceGrid targetGrid = map.GetGrid(target.x, target.y);
                        // At most one off-map cell is tolerated, and it is simply skipped during
                        // placement, so a big cookie may be cut off at the edge.
                        if (targetGrid == null)
                        {
                            outsideCount++;
                        }
                        else if (targetGrid.tileSetId != null)
                        {
                            fits = false;
                            break;
                        }
                    }
                    if (fits && outsideCount < 2)
                    {
                        anchorIndex = k;
                        anchorRotation = rotation;
                        break;
                    }
                }
            }
            if (anchorIndex >= 0)
            {
                HarvestSpiceGrid anchorGrid = freeGrids[anchorIndex];
                for (int m = 0; m < bigCookieTileSet.positions.Length; m++)
                {
                    Vector2Int offset = bigCookieTileSet.positions[m];
                    Vector2Int rotated = HarvestSpiceUtil.RotateGrid(offset.x, offset.y, anchorRotation);
                    Vector2Int target = HarvestSpiceUtil.TranslateGrid(rotated.x, rotated.y, anchorGrid.pos.x, anchorGrid.pos.y);
                    HarvestSpiceGrid targetGrid = map.GetGrid(target.x, target.y);
                    if (targetGrid != null)
                    {
                        targetGrid.maxHp = 2;
                        targetGrid.hp = targetGrid.maxHp;
                        targetGrid.tileSetId = bigCookieTileSet.id;
                        // tileSetIndex records which part of the shape this cell shows, matching
                        // its index in positions.
                        targetGrid.tileSetIndex = m;
                        freeGrids.Remove(targetGrid);
                    }
                }
            }
        }
        // switchIndex splits the remaining cells between two regular cookie draws at a point 20%
        // to 80% through the list. For example, 40 free cells and a roll of 0.5 give index 20, so
        // cells 0 to 19 use the first draw and 20 to 39 the second. The list is shuffled, so both
        // groups are scattered.
        roll = Fix64Util.Range(random, Fix64Util.Percent(20), Fix64Util.Percent(80));
        int switchIndex = Fix64Util.RoundToInt(roll * (Fix64)freeGrids.Count);
        HarvestSpiceCookieTileSet regularCookie = GetTileSetCollection().GetNextRegularCookie(random);
        for (int n = 0; n < freeGrids.Count; n++)
        {
            if (n == switchIndex)
            {
                regularCookie = GetTileSetCollection().GetNextRegularCookie(random);
            }
            freeGrids[n].maxHp = 2;
            freeGrids[n].hp = freeGrids[n].maxHp;
            freeGrids[n].tileSetId = regularCookie.id;
            freeGrids[n].tileSetIndex = 0;
        }
    }

    /// <summary>
    /// Splits a rolled total size into candy pieces and places each on random cells with a random
    /// rotation. It then assigns values that sum to a separately rolled total.
    /// </summary>
    private void GenerateWinterCandies(HarvestSpiceMap map, Generator random)
    {
        int totalSize = random.Range(10, 13);
        List<int> sizes = new List<int>();
        // Retries the split up to 10 times, keeping the first one with at most four pieces, or the
        // last attempt if none qualifies. Because totalSize is at least 10, maxSize is always 4,
        // and pieces of 2 to 4 are added until the size is used up, so the last piece may
        // overshoot. For totalSize 11, pieces 4, 4 and 3 end at exactly zero.
        for (int i = 0; i < 10; i++)
        {
            sizes.Clear();
            int remaining = totalSize;
            while (remaining > 0)
            {
                int maxSize = Mathf.Min(4, totalSize);
                int size = random.Range(2, maxSize + 1);
                sizes.Add(size);
                remaining -= size;
            }
            if (sizes.Count <= 4)
            {
                break;
            }
        }
        sizes = ArrayUtil.ShuffleList(sizes, random);
        int[] treasureSizes = sizes.ToArray();
        int[] rotations = new int[6] { 0, 1, 2, 3, 4, 5 };
        treasureSizes = ArrayUtil.Shuffle(treasureSizes, random);
        List<HarvestSpiceGrid> candidateGrids = new List<HarvestSpiceGrid>();
        foreach (HarvestSpiceGrid[] row in map.grids)
        {
            foreach (HarvestSpiceGrid cell in row)
            {
                candidateGrids.Add(cell);
            }
        }
        // int.MaxValue forces a shuffle on the first attempt. The candidate list is reshuffled and
        // restarted whenever it is used up, so origins are tried in random order without repeats
        // within one pass.
        int gridIndex = int.MaxValue;
        for (int k = 0; k < treasureSizes.Length; k++)
        {
            int treasureSize = treasureSizes[k];
            bool placed = false;
            // Each piece gets up to 20 origins, each tried with all six rotations in random order.
            // A piece that never fits is dropped, which is why totalStartingTreasures is taken
            // from the list afterwards.
            for (int attempt = 0; attempt < 20; attempt++)
            {
                if (placed)
                {
                    break;
                }
                if (gridIndex >= candidateGrids.Count)
                {
                    candidateGrids = ArrayUtil.ShuffleList(candidateGrids, random);
                    gridIndex = 0;
                }
                HarvestSpiceCandyTileSet candyTileSet = HarvestSpiceTileSetCollection.Instance.GetNextCandyTileSetBySize(random, treasureSize - 1);
                HarvestSpiceGrid origin = candidateGrids[gridIndex++];
                rotations = ArrayUtil.Shuffle(rotations, random);
                foreach (int rotation in rotations)
                {
                    List<Vector2Int> cells = new List<Vector2Int>();
                    foreach (Vector2Int offset in candyTileSet.positions)
                    {
                        Vector2Int rotated = HarvestSpiceUtil.RotateGrid(offset.x, offset.y, rotation);
                        Vector2Int target = HarvestSpiceUtil.TranslateGrid(rotated.x, rotated.y, origin.pos.x, origin.pos.y);
                        cells.Add(target);
                    }
                    placed = true;
                    foreach (Vector2Int cellPos in cells)
                    {
                        // A placement is rejected if any cell leaves the map or overlaps a
                        // treasure already placed. Cookies do not block candies, since candies are
                        // revealed by clearing the cookies over them.
                        if (cellPos.x < 0 || cellPos.x >= map.Width || cellPos.y < 0 || cellPos.y >= map.Height)
                        {
                            placed = false;
                            break;
                        }
                        if (map.IsHasHiddenTreasureOnGrid(cellPos.x, cellPos.y))
                        {
                            placed = false;
                            break;
                        }
                    }
                    if (placed)
                    {
                        // The angle passed is rotation * 60, and the value starts at the tile
                        // set's value before the rescaling below.
                        HarvestSpiceTreasure treasure = new HarvestSpiceTreasure(treasureUUID++, cells.ToArray(), rotation * 60, candyTileSet.value, candyTileSet.id);
                        map.hiddenTreasures.Add(treasure);
                        break;
                    }
                }
            }
        }
        map.totalStartingTreasures = map.hiddenTreasures.Count;
        // Rolls the total candy value: up to 35% gives 1400, up to 65% gives 1500, up to 90% gives
        // 1600, and otherwise 1800.
        int totalValue = 1400;
        Fix64 roll = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
        if (roll <= Fix64Util.Percent(35))
        {
            totalValue = 1400;
        }
        else if (roll <= Fix64Util.Percent(65))
        {
            totalValue = 1500;
        }
        else if (roll <= Fix64Util.Percent(90))
        {
            totalValue = 1600;
        }
        else
        {
            totalValue = 1800;
        }
        int valueSum = 0;
        List<Fix64> multipliers = null;
        roll = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
        // Picks a skew: up to 33% gives no skew, up to 66% puts one piece at 75% and one at 125%,
        // and otherwise two pieces get 66% and one gets 166%. The list is padded with 1 for each
        // remaining treasure and shuffled, so the skewed factors land on random pieces. If there
        // are fewer treasures than factors, the extra factors go unused.
        multipliers = ((!(roll <= Fix64Util.Percent(33))) ? ((!(roll <= Fix64Util.Percent(66))) ? new List<Fix64>
        {
            Fix64Util.Percent(66),
            Fix64Util.Percent(66),
            Fix64Util.Percent(166)
        } : new List<Fix64>
        {
            Fix64Util.Percent(75),
            Fix64Util.Percent(125)
        }) : new List<Fix64>());
        while (multipliers.Count < map.hiddenTreasures.Count)
        {
            multipliers.Add(Fix64.One);
        }
        multipliers = ArrayUtil.ShuffleList(multipliers, random);
        for (int l = 0; l < map.hiddenTreasures.Count; l++)
        {
            HarvestSpiceTreasure treasure = map.hiddenTreasures[l];
            treasure.value = Fix64Util.RoundToInt((Fix64)treasure.value * multipliers[l]);
            valueSum += treasure.value;
        }
        // Rescales the values so they sum to about totalValue. For example, base values 100, 100
        // and 200 with factors 1, 0.75 and 1.25 give 100, 75 and 250, summing to 425. With a total
        // of 1500 they become 353, 265 and 882, which add up to 1500; in other cases rounding can
        // shift the sum slightly.
        for (int t = 0; t < map.hiddenTreasures.Count; t++)
        {
            HarvestSpiceTreasure treasure = map.hiddenTreasures[t];
            treasure.value = Fix64Util.RoundToInt((Fix64)totalValue * (Fix64)treasure.value / (Fix64)valueSum);
        }
    }

    /// <summary>
    /// Applies one dig: the tapped cell loses 2 hp and each bonus-offset cell loses 1, all floored
    /// at 0, and cells off the map are skipped. While the super fork has uses left, its offsets are
    /// added too and isSuperDig is set. For example, a 2 hp regular cookie at the tap is cleared,
    /// while a 3 hp special cookie at a bonus offset drops to 2. It throws if called with no digs
    /// left.
    /// </summary>
    private List<HarvestSpiceGrid> Dig(HarvestSpiceMap map, Vector2Int digPos, out bool isSuperDig)
    {
        if (map.numDigsLeft <= 0)
        {
            throw new UnityException("BuffWinter.Dig out of digs!");
        }
        isSuperDig = false;
        List<HarvestSpiceGrid> digGrids = new List<HarvestSpiceGrid>();
        HarvestSpiceGrid grid = map.GetGrid(digPos.x, digPos.y);
        if (grid != null)
        {
            grid.hp = (short)Mathf.Max(0, grid.hp - 2);
            digGrids.Add(grid);
        }
        List<Vector2Int> digOffsets = new List<Vector2Int>();
        digOffsets.AddRange(map.bonusDigPos);
        if (map.superForkUseCount > 0)
        {
            digOffsets.AddRange(map.superBonusDigPos);
            map.superForkUseCount--;
            isSuperDig = true;
        }
        foreach (Vector2Int offset in digOffsets)
        {
            Vector2Int target = HarvestSpiceUtil.TranslateGrid(offset.x, offset.y, digPos.x, digPos.y);
            grid = map.GetGrid(target.x, target.y);
            if (grid != null)
            {
                grid.hp = (short)Mathf.Max(0, grid.hp - 1);
                digGrids.Add(grid);
            }
        }
        map.numDigsLeft = Mathf.Max(0, map.numDigsLeft - 1);
        return digGrids;
    }

    /// <summary>
    /// A treasure counts as revealed once every one of its on-map cells has reached 0 hp. Only
    /// hiddenTreasures is scanned, so treasures already moved to foundTreasures are not reported
    /// again. An empty list, not null, is returned when nothing is revealed.
    /// </summary>
    private List<HarvestSpiceTreasure> GetTreasuresRevealed(HarvestSpiceMap map)
    {
        List<HarvestSpiceTreasure> revealed = new List<HarvestSpiceTreasure>();
        foreach (HarvestSpiceTreasure hiddenTreasure in map.hiddenTreasures)
        {
            bool isRevealed = true;
            foreach (Vector2Int cellPos in hiddenTreasure.pos)
            {
                HarvestSpiceGrid grid = map.GetGrid(cellPos.x, cellPos.y);
                if (grid != null && grid.hp > 0)
                {
                    isRevealed = false;
                    break;
                }
            }
            if (isRevealed)
            {
                revealed.Add(hiddenTreasure);
            }
        }
        return revealed;
    }

    /// <summary>
    /// Moves the first hidden treasure with the given id into foundTreasures. The caller iterates a
    /// separate list, so removing from hiddenTreasures here does not disturb that loop.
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

    /// <summary>
    /// The reward flow runs as a coroutine on the game view.
    /// </summary>
    private void OnGameDone(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
    {
        context.view.StartCoroutine(HandleRewardGain(context, overlay, unit));
    }

    /// <summary>
    /// The description is filled with the name of the winter token currency.
    /// </summary>
    private SpecialGuestConfirmDialog OpenConfirmDialog(Action acceptedCallback, Action rejectedCallback)
    {
        SpecialGuestConfirmDialog dialog = SpecialGuestViewUtil.InstantiateConfirmDialog(new SkyAssetPrefab(AssetLoadType.FromResourceFolder, "liveevent/staticstore/winter/prefabs", "WinterConfirmDialog"), acceptedCallback, rejectedCallback);
        dialog.descText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.LiveEvent_HarvestSpice.HowToPlay3, SpecTypeExt.ToNameString(SpecType.CURRENCY_TOKEN_WINTER)));
        dialog.Open();
        return dialog;
    }

    /// <summary>
    /// The overlay reports taps through viewDigRequested; each tap is routed to OnViewDigRequested
    /// with this unit and overlay captured.
    /// </summary>
    private void OpenGameOverlay(GameLogicContext context, Unit unit)
    {
        SkyAssetPrefab overlayPrefab = new SkyAssetPrefab(AssetLoadType.FromResourceFolder, "liveevent/staticstore/winter/prefabs", "WinterGameOverlay");
        HarvestSpiceGameOverlay overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<HarvestSpiceGameOverlay>(overlayPrefab);
        overlay.Initialize(context.game, context.view, unit.unitState as UnitStateWinterGame);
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

    /// <summary>
    /// Runs the dig handling as a coroutine on the overlay itself, so it is tied to the overlay's
    /// lifetime.
    /// </summary>
    private void OnViewDigRequested(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit, Vector2Int digPos)
    {
        overlay.StartCoroutine(HandleViewDigRequested(context, overlay, unit, digPos));
    }

    /// <summary>
    /// Updates the model first, then lets the view animate the dig. Each newly revealed treasure is
    /// moved to foundTreasures, and all reveal animations start at once before the coroutine waits
    /// on each in turn. Then, clearing every treasure ends the game, while running out of digs with
    /// treasures left opens the continue dialog after a 0.75 second pause.
    /// </summary>
    private IEnumerator HandleViewDigRequested(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit, Vector2Int digPos)
    {
        UnitStateWinterGame gameState = unit.unitState as UnitStateWinterGame;
        bool isSuperDig;
        List<HarvestSpiceGrid> digGrids = Dig(gameState.map, digPos, out isSuperDig);
        HarvestSpiceGameOverlayController.OnModelDigDone(context.game, context.view, overlay, gameState.map, digPos, digGrids, isSuperDig);
        List<HarvestSpiceTreasure> treasuresRevealed = GetTreasuresRevealed(gameState.map);
        if (treasuresRevealed != null && treasuresRevealed.Count > 0)
        {
            // The pooled list is released only after every reveal coroutine has been waited on.
            List<Coroutine> revealCoroutines = ListPool<Coroutine>.Get();
            foreach (HarvestSpiceTreasure treasure in treasuresRevealed)
            {
                RevealTreasure(gameState.map, treasure.treasureUUID);
                revealCoroutines.Add(overlay.StartCoroutine(HarvestSpiceGameOverlayController.OnModelTreasureRevealed(context.game, context.view, overlay, gameState.map, treasure)));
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
    /// Shows found and missed candies together with the continue offers. The ad offer shows 0 digs
    /// once no ads remain, and cancelling goes straight to the reward flow with whatever was found.
    /// </summary>
    private void OpenContinueDialog(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
    {
        UnitStateWinterGame gameState = unit.unitState as UnitStateWinterGame;
        HarvestSpiceMissedCandiesDialog dialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<HarvestSpiceMissedCandiesDialog>(overlay.missedCandiesDialogPrefab);
        dialog.Initialize(context.game, context.view, gameState.map.foundTreasures, gameState.map.hiddenTreasures, (gameState.map.numAdsRemain <= 0) ? 0 : watchAdsDigsCount, useGemsDigCount, LootData.Chest.ChestGems(continueGemsCost));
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
    /// The multiply button shown depends on the cost. A null cost hides both multiply buttons, a
    /// FREE_OR_LIMITED_SKIP cost uses the plain accept button, and any other cost uses the
    /// alternate-cost button with its price displayed. The label formats the multiplier with one
    /// decimal, so 1.5 shows as "1.5" and 2 as "2.0".
    /// </summary>
    private SpecialGuestWatchAdsOrAltCostDialog OpenCollectRewardsDialog(Core.CoreGame game, CoreGameView gameView, SkyAssetPrefab dialogPrefab, LootData.Chest reward, float rewardMult, LootData.Chest rewardMultCost, Action watchAdsCallback, Action altCostCallback, Action noAdsCallback)
    {
        SpecialGuestWatchAdsOrAltCostDialog dialog = SpecialGuestViewUtil.InstantiateWatchAdsDialog(game, gameView, dialogPrefab) as SpecialGuestWatchAdsOrAltCostDialog;
        dialog.GetComponent<UIChest>().Initialize(game, gameView, reward);
        int descIndex = game.Random.Range(0, 1);
        string description = new StringParamLoc($"LiveEvent/Winter/RewardDesc{descIndex}");
        dialog.descText.SetText(description);
        if (rewardMultCost != null)
        {
            if (rewardMultCost.specType == SpecType.FREE_OR_LIMITED_SKIP)
            {
                dialog.acceptButton.gameObject.SetActive(true);
                dialog.altCostAcceptButton.gameObject.SetActive(false);
                dialog.acceptButton.buttonText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Common.MultiplyRewards, rewardMult.ToString("0.0")));
            }
            else
            {
                dialog.acceptButton.gameObject.SetActive(false);
                dialog.altCostAcceptButton.gameObject.SetActive(true);
                dialog.altCostAcceptButton.buttonText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Common.MultiplyRewards, rewardMult.ToString("0.0")));
                dialog.uiAltCost.Initialize(game, gameView, rewardMultCost);
            }
        }
        else
        {
            dialog.acceptButton.gameObject.SetActive(false);
            dialog.altCostAcceptButton.gameObject.SetActive(false);
        }
        dialog.AcceptedCallback = watchAdsCallback;
        dialog.AltCostAcceptedCallback = altCostCallback;
        dialog.RejectedCallback = noAdsCallback;
        dialog.Open();
        return dialog;
    }

    /// <summary>
    /// Throws if no ads remain. Only a successful ad spends one of map.numAdsRemain, resets the
    /// digs to watchAdsDigsCount and resumes play; a failed ad changes nothing.
    /// </summary>
    private void OnViewWatchAdsToContinueRequested(GameLogicContext context, Unit unit, HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
    {
        if ((unit.unitState as UnitStateWinterGame).map.numAdsRemain <= 0)
        {
            throw new UnityException("BuffWinter.OnWatchAdsToContinue Cannot watch ads!");
        }
        context.ai.WatchAd("SpecialGuest_Winter", SkyAdsCategory.FreeOrLimitedGuest, delegate(bool result)
        {
            if (result)
            {
                UnitStateWinterGame gameState = unit.unitState as UnitStateWinterGame;
                gameState.map.numAdsRemain--;
                gameState.map.numDigsLeft = watchAdsDigsCount;
                OnContinue(context, unit, overlay, dialog);
            }
        });
    }

    /// <summary>
    /// Throws if the player holds fewer than continueGemsCost gems. The dialog is flagged as a
    /// continue before closing, the digs are set to useGemsDigCount, and only then is the cost
    /// consumed.
    /// </summary>
    private void OnViewUseGemsToContinueRequested(GameLogicContext context, Unit unit, HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
    {
        if (context.game.GetResourceCount(SpecType.CURRENCY_GEM) < continueGemsCost)
        {
            throw new UnityException("BuffWinter.OnUseGemsToContinue Not enough gems!");
        }
        if (dialog != null)
        {
            dialog.IsContinue = true;
            dialog.Close();
        }
        (unit.unitState as UnitStateWinterGame).map.numDigsLeft = useGemsDigCount;
        context.game.ConsumeCost(LootData.Chest.ChestGems(continueGemsCost));
        OnContinue(context, unit, overlay, dialog);
    }

    /// <summary>
    /// Resumes play by notifying the dialog and overlay controllers; the caller must have restored
    /// the digs already.
    /// </summary>
    private void OnContinue(GameLogicContext context, Unit unit, HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
    {
        HarvestSpiceMissedCandiesDialogController.OnContinue(dialog);
        HarvestSpiceGameOverlayController.OnContinue(context.game, context.view, overlay, unit.unitState as UnitStateWinterGame);
    }

    /// <summary>
    /// Totals the found treasure values into a winter token chest and waits for the player's choice
    /// in the collect dialog, then may multiply the drop count. It plays the loot animations and
    /// grants the loot last, after the overlay closes and the guest leaves. For example, 1500 found
    /// with a 1.5 multiplier taken gives 2250 tokens.
    /// </summary>
    private IEnumerator HandleRewardGain(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
    {
        UnitStateWinterGame gameState = unit.unitState as UnitStateWinterGame;
        int treasuresValue = 0;
        foreach (HarvestSpiceTreasure foundTreasure in gameState.map.foundTreasures)
        {
            treasuresValue += foundTreasure.value;
        }
        LootData.Chest finalReward = LootData.Chest.ChestEventTokenWinter(treasuresValue);
        // 0 means waiting, 1 means an ad was watched, 2 means paying with the alternate cost, and
        // -1 means declined. A failed or cancelled ad counts as declined, so no multiplier applies.
        int dialogState = 0;
        OpenCollectRewardsDialog(context.game, context.view, new SkyAssetPrefab(AssetLoadType.FromResourceFolder, "liveevent/staticstore/winter/prefabs", "WinterCollectRewardsDialog"), finalReward, (float)gameState.map.finalTokenMul, gameState.map.finalTokenMulCost, delegate
        {
            context.ai.WatchAd("SpecialGuest_Winter", SkyAdsCategory.FreeOrLimitedGuest, delegate(bool result)
            {
                dialogState = result ? 1 : -1;
            });
        }, delegate
        {
            // If the cost can't be paid, the store opens and dialogState stays 0, so the coroutine
            // keeps waiting for another choice.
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
        // Polls once per frame until one of the callbacks sets dialogState.
        while (dialogState == 0)
        {
            yield return null;
        }
        // The alternate cost is consumed only once the choice is final; the ad path, state 1,
        // costs nothing here.
        if (dialogState == 2)
        {
            context.game.ConsumeCost(gameState.map.finalTokenMulCost);
        }
        if (dialogState > 0)
        {
            // The Fix64 multiplier is converted through float and double into SkyNum before
            // scaling the drop count.
            finalReward.dropCount *= (SkyNum)(double)(float)gameState.map.finalTokenMul;
        }
        bool isLootGainDone = false;
        LootGainSubView lootGainView = context.view.GetSubView<LootGainSubView>();
        lootGainView.PlayLootGain(context.game, context.view, finalReward, null, default(LootGainSubView.LootGainOverlayOptions), doDirectClose: false, default(LootGainSubView.FlyupOptions), delegate
        {
            isLootGainDone = true;
        });
        while (!isLootGainDone)
        {
            yield return null;
        }
        // The guest leaves, releasing the locks, after the first loot animation and before the
        // optional fly-up and the grant.
        overlay.Close();
        HandleWinterGuestLeaves(context, unit);
        // The fly-up plays only when the loot view supports it for this chest, and GrantLoot waits
        // until it has finished.
        if (lootGainView.IsSupportFlyUpLootGain(finalReward))
        {
            isLootGainDone = false;
            lootGainView.PlayFlyUpLootGain(context.view, finalReward, null, default(LootGainSubView.FlyupOptions), delegate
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

    /// <summary>
    /// Seven messages alternating between the winter guest and the chef, shown when the guest is
    /// not yet unlocked.
    /// </summary>
    private DialogSequence GetIntroDialogSequence()
    {
        return DialogSequence.Create(DialogMessage.Create("WinterSpecialUnitData", UnitSpeechBubble.Position.Top, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.A_WinterGingy, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.B_WinterWhere), DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Bottom, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.C_ChefLostPet), DialogMessage.Create("WinterSpecialUnitData", UnitSpeechBubble.Position.Top, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.D_WinterSorta, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.E_WinterRanOff), DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Bottom, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.F_ChefLure), DialogMessage.Create("WinterSpecialUnitData", UnitSpeechBubble.Position.Top, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.G_WinterCandies), DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Bottom, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.H_ChefLost), DialogMessage.Create("WinterSpecialUnitData", UnitSpeechBubble.Position.Top, I2.Loc.ScriptLocalization.SpecialGuestDialog_Winter.I_WinterAccept));
    }

    /// <summary>
    /// Always returns 0, whatever the charge count.
    /// </summary>
    protected override int GetCDSecByCharges(Generator random, short numCharges)
    {
        return 0;
    }

    /// <summary>
    /// Persistent count of generated maps, stored in the live event data store under
    /// "BuffWinter.MapGenerationTimes" with 0 as the default; GenerateHarvestSpiceMap reads its
    /// parity to alternate offers.
    /// </summary>
    protected int GetNumTimesMapGenerated(Core.CoreGame game)
    {
        return game.liveEventManager.GetDataStoreValue("BuffWinter.MapGenerationTimes", 0);
    }

    /// <summary>
    /// Read-modify-write of the same key, called once per generated map after the parity check.
    /// </summary>
    protected void IncTimesMapGenerated(Core.CoreGame game)
    {
        int dataStoreValue = game.liveEventManager.GetDataStoreValue("BuffWinter.MapGenerationTimes", 0);
        game.liveEventManager.SetDataStoreValue("BuffWinter.MapGenerationTimes", dataStoreValue + 1);
    }
}
