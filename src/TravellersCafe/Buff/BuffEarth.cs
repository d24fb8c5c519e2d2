/*
 * Runs a special guest that, once clicked, opens a dig minigame on a 5 by 11 grid and pays out
 * event tokens. OnBuffUpdate moves the unit from idle to waiting for a click, then through an
 * optional intro dialog to a confirm dialog. Accepting builds a map (cookie tiles with hit points,
 * candy treasures hidden under them, optional super fork offsets) and stores it in a
 * UnitStateEarthGame that the overlay's dig callbacks mutate. When every candy is found or the
 * player stops, HandleRewardGain offers a multiplier, grants tokens and sends the guest away. The
 * tutorial and pause locks taken on click are released in HandleEarthGuestLeaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
    // Unit Type: Special
    // Time Period: 4 hr (Visiting a limited # of times per day.)
    public class BuffEarth : BuffLimitedVisit
    {
        /// <summary>
        /// Passed to the base class as the charge count, alongside a period of 4 * 60 * 60 = 14400
        /// seconds.
        /// </summary>
        public const int MAX_CHARGES = 3;

        /// <summary>
        /// Dig counts granted by each continue option, and the gem price of the gem option; the ad
        /// option also depends on map.numAdsRemain.
        /// </summary>
        private int watchAdsDigsCount = 3;
        private int useGemsDigCount = 10;
        private int continueGemsCost = 60;
        /// <summary>
        /// Running id for candy treasures. It lives on the buff instance rather than the map, so
        /// ids keep increasing across maps, and RevealTreasure finds treasures by this value.
        /// </summary>
        private int treasureUUID = 1;

        public BuffEarth() : base(4 * 60 * 60, MAX_CHARGES) { }

        /// <summary>
        /// Polled every tick. Each branch either returns or moves the unit into a new state, so the
        /// click branch fires once per click instead of on every later tick.
        /// </summary>
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            Unit unit = context.game.GetUnitByInstanceId(unitInstanceId);
            AIUnit aiUnit = context.ai.GetAIUnit(unit.instanceId);
            // A negative index means the AI has not given this unit its special-unit action, so
            // there is nothing to drive yet.
            int actionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (actionIndex < 0)
            {
                // This unit doesn't have AIActionSpecialUnit yet.
                return;
            }
            // Done is set by HandleEarthGuestLeaves, so a guest that has finished its game stays
            // idle until it leaves.
            if (aiUnit.GetAIActionByIndex(actionIndex) is AIActionSpecialUnit unitAction && unitAction.status == AIActionStatus.Done)
            {
                // We are asked to leave.
                return;
            }
            if (unit.unitState == null) // idle
            {
                // Makes the guest clickable; the click itself is recorded elsewhere through
                // isClicked.
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
            }
            else if (unit.unitState is UnitStateSpecialWaitForClick state2 && state2.isClicked)
            {
                // Earth guest visited restaurant.
                context.ai.tutorialAI.IncTutorialLock(nameof(BuffEarth) + ".Game");
                // These two increments are paired with the decrements in HandleEarthGuestLeaves
                // under the same key, so every path that ends the visit has to pass through that
                // method.
                context.ai.IncPauseLock(nameof(BuffEarth) + ".Game");

                // The intro conversation plays only while the guest is still locked; after that, a
                // click goes straight to the confirm dialog.
                if (context.game.IsGuestUnlocked("EarthSpecialUnitData") == false)
                {
                    // Leaving the click state here stops the next tick from starting the intro a
                    // second time while the coroutine runs.
                    unit.SetUnitState(new UnitStateDialog());
                    context.view.StartCoroutine(
                        IntroDialog(
                            context,
                            GetIntroDialogSequence(),
                            () => { HandleSetStateConfirmationDialog(context, unit); }));
                }
                else
                {
                    // Already unlocked, so the dialog opens on the same tick as the click.
                    HandleSetStateConfirmationDialog(context, unit);
                }
            }
        }

        /// <summary>
        /// Source of the cookie tile sets used when generating the map.
        /// </summary>
        private HarvestSpiceTileSetCollection GetTileSetCollection()
        {
            return EarthTileSetCollection.Instance;
        }

        /// <summary>
        /// Moves the unit out of the dialog state before showing accept and reject. Accept starts
        /// the game; reject takes the same exit as a finished game, which releases the locks.
        /// </summary>
        private void HandleSetStateConfirmationDialog(GameLogicContext context, Unit unit)
        {
            unit.SetUnitState(new UnitStateSpecialUnitSetup());
            OpenConfirmDialog(
                () => { HandleStateEarthGame(context, unit); },
                () => { HandleEarthGuestLeaves(context, unit); });
        }

        private void HandleStateEarthGame(GameLogicContext context, Unit unit)
        {
            // Generation has to come first, because ApplySuperFork reads map.bonusDigPos to drop
            // duplicate offsets.
            HarvestSpiceMap map = GenerateHarvestSpiceMap(context.game, context.game.Random);

            ApplySuperFork(context.game, map);

            // The state must be set before OpenGameOverlay, which reads the map back through
            // unit.unitState.
            unit.SetUnitState(new UnitStateEarthGame
            {
                map = map
            });
            OpenGameOverlay(context, unit);
        }

        /// <summary>
        /// Shared exit for a rejected invitation and a finished game. It clears the state, marks
        /// the special action used and done so OnBuffUpdate stops acting, and reports the visit to
        /// the base class.
        /// </summary>
        private void HandleEarthGuestLeaves(GameLogicContext context, Unit unitOwner)
        {
            unitOwner.SetUnitState(null);

            AIUnit aiUnit = context.ai.GetAIUnit(unitOwner.instanceId);
            int actionIndex = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (actionIndex < 0)
            {
                // This unit doesn't have AIActionSpecialUnit yet.
                return;
            }
            AIActionSpecialUnit unitAction = aiUnit.GetAIActionByIndex(actionIndex) as AIActionSpecialUnit;
            // Setting status to Done is what the early return in OnBuffUpdate checks for.
            unitAction.isUsed = true;
            unitAction.status = AIActionStatus.Done;

            // Presumably uses up one of the limited visits in the base class, which is where the
            // visit count is kept.
            OnUnitVisitDone(context.game);

            // Releases the locks taken in OnBuffUpdate, using the same key strings.
            context.ai.tutorialAI.DecTutorialLock(nameof(BuffEarth) + ".Game");
            context.ai.DecPauseLock(nameof(BuffEarth) + ".Game");
        }

        /// <summary>
        /// Spends one super fork consumable per map, if the player has any, to add the neighbours
        /// of the dug cell as extra bonus offsets for the first three digs.
        /// </summary>
        private void ApplySuperFork(CoreGame game, HarvestSpiceMap map)
        {
            // Check super fork consumables
            if (game.liveEventManager.GetConsumableCount(SpecTypeDefine.ISSUER_RADTABLE_SUPERFORK_850_RARITY_1) <= 0)
            {
                return;
            }

            // The consumable is deducted when the map is built, before any dig, so rejecting after
            // generation is impossible; generation only happens after acceptance.
            game.liveEventManager.ModifyConsumablesCount(SpecTypeDefine.ISSUER_RADTABLE_SUPERFORK_850_RARITY_1, -1);
            // The neighbours of the origin (0, 0) serve as offsets relative to whichever cell is
            // dug later.
            var adjacentPos = map.GetAdjacentPosDumb(0, 0);
            // The list is sized to the neighbour count; entries that already appear in bonusDigPos
            // are left out.
            map.superBonusDigPos = new List<Vector2Int>(adjacentPos.Length);
            foreach (var pos in adjacentPos)
            {
                // Remove duplicated bonus pos so that we don't double dig
                if (!map.bonusDigPos.Contains(pos))
                {
                    map.superBonusDigPos.Add(pos);
                }
            }
            // Dig decrements this value on each dig, so the extra offsets apply to exactly the
            // first three digs of this map.
            map.superForkUseCount = 3;
        }

        /// <summary>
        /// Builds a fresh map. The steps run in a fixed order: bonus dig shape, cookie tiles, then
        /// candies placed freshly on the cleared treasure list. The final reward multiplier then
        /// alternates with each generation.
        /// </summary>
        private HarvestSpiceMap GenerateHarvestSpiceMap(CoreGame game, Generator random)
        {
            int width = 5;
            int height = 11;
            Vector2Int[] bonusDigPos = GenerateBonusDigPos(random);
            int numDigs = 10;
            // A perk can add digs; the perk value is rounded to an int and added to the 10 base
            // digs.
            int extraDigs = game.CountPerkValue(SpecTypeDefine.ZZZ_ECONOMY_HARVEST_SPICE_EXTRA_DIG_4004_RARITY_1, LiveEventType.COMMUNITY.ToString()).RoundToInt();
            HarvestSpiceMap map = new HarvestSpiceMap(width, height, numDigs + extraDigs, 999, bonusDigPos);
            GenerateEarthCookies(map, random);
            // Clears the treasure list so the only treasures are the candies placed by
            // GenerateEarthCandies.
            map.hiddenTreasures.Clear();
            GenerateEarthCandies(map, random);
            // The counter persists in the live event data store. The first map (count 0) offers
            // 1.5x for an ad, the second 2x for 60 gems, and so on alternately.
            if (GetNumTimesMapGenerated(game) % 2 == 0)
            {
                map.finalTokenMul = Fix64Util.Percent(150);
                map.finalTokenMulCost = LootData.Chest.ChestWatchAd(default(SkyAdsCategory));
            }
            else
            {
                map.finalTokenMul = Fix64Util.Percent(200);
                map.finalTokenMulCost = LootData.Chest.ChestGems(60);
            }
            // The counter is incremented after the parity check, so the next map gets the other
            // offer.
            IncTimesMapGenerated(game);
            return map;
        }

        /// <summary>
        /// Picks one of four three-cell offset shapes that every dig also hits, then rotates the
        /// whole shape by one of six rotation steps.
        /// </summary>
        private Vector2Int[] GenerateBonusDigPos(Generator random)
        {
            Vector2Int[] digShapeNormal = null;
            // Any value other than 0, 1 or 2 falls into the final else branch, so the fourth shape
            // is the default.
            int randDigVariant = random.Range(0, 4);
            if (randDigVariant == 0)
            {
                digShapeNormal = new[]
                {
                    new Vector2Int(-1, 1),
                    new Vector2Int(-1, 0),
                    new Vector2Int(0, -1)
                };
            }
            else if (randDigVariant == 1)
            {
                digShapeNormal = new[]
                {
                    new Vector2Int(-1, -1),
                    new Vector2Int(-1, 1),
                    new Vector2Int(1, 0)
                };
            }
            else if (randDigVariant == 2)
            {
                digShapeNormal = new[]
                {
                    new Vector2Int(-1, 0),
                    new Vector2Int(-1, -1),
                    new Vector2Int(0, -1)
                };
            }
            else
            {
                digShapeNormal = new[]
                {
                    new Vector2Int(-1, 0),
                    new Vector2Int(1, 0),
                    new Vector2Int(0, 2)
                };
            }

            // The same rotation applies to all three offsets, so the shape stays rigid. For
            // example, shape 0 rotated by step 0 is returned unchanged.
            int rotateAmount = random.Range(0, 6);
            List<Vector2Int> bonusDigPos = new List<Vector2Int>();
            foreach (Vector2Int pos in digShapeNormal)
            {
                // Offsets stay relative to the origin; Dig adds them to the dug position.
                bonusDigPos.Add(HarvestSpiceUtil.RotateGrid(pos.x, pos.y, rotateAmount));
            }

            return bonusDigPos.ToArray();
        }

        /// <summary>
        /// Covers every cell with a tile set and hit points in three passes. First come a random
        /// number of single-cell special cookies with 3 hp, then at most one two-size special
        /// cookie with 2 hp. Every cell still free then becomes a regular cookie with 2 hp.
        /// </summary>
        private void GenerateEarthCookies(HarvestSpiceMap map, Generator random)
        {
            // A random number of cookies: [0(20%), 3, 4, 5, 6, 7, 8(5%)]
            Fix64 resultCookieCount = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
            int remainingCookies = 0;
            // Each roll in (0, 1] falls into the first band it does not exceed. For example, 0.5
            // is above 0.4 and at most 0.6, so 4 cookies are placed; the bands give 20% each to 0,
            // 3, 4 and 5, then 10% to 6 and 5% each to 7 and 8.
            if (resultCookieCount <= Fix64Util.Percent(20))
            {
                remainingCookies = 0;
            }
            else if (resultCookieCount <= Fix64Util.Percent(40))
            {
                remainingCookies = 3;
            }
            else if (resultCookieCount <= Fix64Util.Percent(60))
            {
                remainingCookies = 4;
            }
            else if (resultCookieCount <= Fix64Util.Percent(80))
            {
                remainingCookies = 5;
            }
            else if (resultCookieCount <= Fix64Util.Percent(90))
            {
                remainingCookies = 6;
            }
            else if (resultCookieCount <= Fix64Util.Percent(95))
            {
                remainingCookies = 7;
            }
            else
            {
                remainingCookies = 8;
            }

            // Collects every cell of the map, row arrays flattened, as candidates. Cells are
            // removed from this list once a special cookie takes them.
            List<HarvestSpiceGrid> freeGrid = new List<HarvestSpiceGrid>();
            foreach (HarvestSpiceGrid[] grids in map.grids)
            {
                foreach (HarvestSpiceGrid g in grids)
                {
                    freeGrid.Add(g);
                }
            }
            // Shuffling once and then taking from the front picks distinct random cells without
            // repeats.
            freeGrid = ArrayUtil.ShuffleList(freeGrid, random);

            // Add single grid cookies
            for (int i = 0; i < remainingCookies; i++)
            {
                // Removing from the front keeps these cells out of the later passes, which only
                // visit cells still in freeGrid.
                HarvestSpiceGrid g = freeGrid[0];
                freeGrid.RemoveAt(0);
                // maxHp is set first and hp copied from it, so the cell starts at full health;
                // each direct dig removes 2 and each bonus hit 1.
                g.maxHp = 3;
                g.hp = g.maxHp;
                HarvestSpiceCookieTileSet tileset = GetTileSetCollection().GetNextSpecialCookieBySize(random, 1);
                g.tileSetId = tileset.id;
                g.tileSetIndex = 0;
            }
            
            // Asymmetry shape
            resultCookieCount = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
            if (resultCookieCount <= Fix64Util.Percent(100))
            {
                // A null tile set skips this pass and leaves the cells for the regular fill.
                HarvestSpiceCookieTileSet tileSet = GetTileSetCollection().GetNextSpecialCookieBySize(random, 2);
                if (tileSet != null)
                {
                    int pos = -1;
                    int rotateAmount = -1;
                    // The rotation table holds only step 0, so the shuffle on each anchor does not
                    // change it and the special cookie is tried only unrotated.
                    int[] indexTable = new int[] { 0 };
                    // Walks the shuffled free cells as candidate anchors and stops at the first
                    // one that fits.
                    for (int i = 0; i < freeGrid.Count && pos < 0; i++)
                    {
                        var g = freeGrid[i];
                        indexTable = ArrayUtil.Shuffle(indexTable, random);
                        bool isCompletelyFree = true;
                        int collisionCount = 0;
                        for (int j = 0; j < indexTable.Length; j++)
                        {
                            int rotateAmountTest = indexTable[j];
                            isCompletelyFree = true;
                            collisionCount = 0;
                            foreach (Vector2Int pos1 in tileSet.positions)
                            {
                                var rotatedPos = HarvestSpiceUtil.RotateGrid(pos1.x, pos1.y, rotateAmountTest);
                                var translatedPos = HarvestSpiceUtil.TranslateGrid(rotatedPos.x, rotatedPos.y, g.pos.x, g.pos.y);
                                HarvestSpiceGrid testGrid = map.GetGrid(translatedPos.x, translatedPos.y);
                                // An offset that falls off the map counts as a collision but does
                                // not reject the anchor by itself.
                                if (testGrid == null)
                                {
                                    collisionCount++;
                                    continue;
                                }

                                // A cell that already carries a tile set rejects the anchor
                                // outright.
                                if (testGrid.tileSetId != null)
                                {
                                    isCompletelyFree = false;
                                    break;
                                }
                            }

                            // SpecialCookie that has max 1 collision is more rare so we prefer that.
                            if (isCompletelyFree && collisionCount < 2)
                            {
                                // Accepted only when no cell is taken and at most one cell is off
                                // the map. With a two-cell shape, for example, one cell may hang
                                // over the edge.
                                pos = i;
                                rotateAmount = rotateAmountTest;
                                break;
                            }
                        }
                    }

                    // Off-map cells are skipped here as well, so a shape with one collision is
                    // written only to its cells that are on the map.
                    if (pos >= 0)
                    {
                        HarvestSpiceGrid g = freeGrid[pos];
                        for (int i = 0; i < tileSet.positions.Length; i++)
                        {
                            Vector2Int desiredPos = tileSet.positions[i];
                            Vector2Int rotatedPos = HarvestSpiceUtil.RotateGrid(desiredPos.x, desiredPos.y, rotateAmount);
                            Vector2Int translatedPos = HarvestSpiceUtil.TranslateGrid(rotatedPos.x, rotatedPos.y, g.pos.x, g.pos.y);

                            HarvestSpiceGrid testGrid = map.GetGrid(translatedPos.x, translatedPos.y);
                            if (testGrid == null)
                            {
                                continue;
                            }

                            testGrid.maxHp = 2;
                            testGrid.hp = testGrid.maxHp;
                            testGrid.tileSetId = tileSet.id;
                            // tileSetIndex records which part of the multi-cell tile set each cell
                            // shows.
                            testGrid.tileSetIndex = i;
                            // Removing the cells keeps the regular fill below from overwriting
                            // this cookie.
                            freeGrid.Remove(testGrid);
                        }
                    }
                }
            }

            // Between 20% and 80% of the remaining cells, rounded. For example, 40 free cells and
            // a roll of 0.5 give 20.
            int numToRandomlyFill = Fix64Util.RoundToInt(Fix64Util.Range(random, Fix64Util.Percent(20), Fix64Util.Percent(80)) * (Fix64)freeGrid.Count);
            HarvestSpiceCookieTileSet setToRandomlyFill = GetTileSetCollection().GetNextRegularCookie(random);
            // The first numToRandomlyFill cells share one regular tile set. Each cell after that
            // draws a new one, so the later part of the grid is more varied.
            for (int i = 0; i < freeGrid.Count; i++)
            {
                if (i >= numToRandomlyFill)
                {
                    setToRandomlyFill = GetTileSetCollection().GetNextRegularCookie(random);
                }
                freeGrid[i].maxHp = 2;
                freeGrid[i].hp = freeGrid[i].maxHp;
                freeGrid[i].tileSetId = setToRandomlyFill.id;
                freeGrid[i].tileSetIndex = 0;
            }
        }

        /// <summary>
        /// Picks a total of candy points, splits it into candy sizes, and places each candy under
        /// the cookies at a random anchor and rotation. Values are then randomly weighted and
        /// scaled so the candies add up to roughly a chosen token budget.
        /// </summary>
        private void GenerateEarthCandies(HarvestSpiceMap map, Generator random)
        {
            // Total candies are from [10, 13)
            int totalCandyPointsToGenerate = random.Range(10, 13);
            // Generate how many times to generate candy and the point, the total is still 10+ distribute among these candy.
            List<int> candyTable = new List<int>();
            // Splits the total into chunks of 2 to 4 points and retries up to 10 times to get at
            // most four chunks. For example, 11 could split into 3, 4, 4, which is three chunks
            // and accepted. If every try gives more than four, the last split is kept.
            for (int tryLimit = 0; tryLimit < 10; tryLimit++)
            {
                candyTable.Clear();
                int remainCandyCount = totalCandyPointsToGenerate;
                while (remainCandyCount > 0)
                {
                    // The cap is taken from the total rather than from what remains, so the final
                    // chunk can overshoot it and the chunks may add up to a little more than the
                    // total.
                    int candyToTakeMax = Mathf.Min(4, totalCandyPointsToGenerate);
                    int candyToTake = random.Range(2, candyToTakeMax + 1);
                    candyTable.Add(candyToTake);
                    remainCandyCount -= candyToTake;
                }

                // At most four candies are wanted; a split with more chunks is thrown away and
                // redrawn.
                if (candyTable.Count <= 4)
                {
                    break;
                }
            }
            candyTable = ArrayUtil.ShuffleList(candyTable, random);

            int[] candyCount = candyTable.ToArray();
            // The six rotation steps, reshuffled for each anchor so rotations are tried in random
            // order.
            int[] indexOfCandyTable = new int[] { 0, 1, 2, 3, 4, 5 };
            candyCount = ArrayUtil.Shuffle(candyCount, random);

            // Generate candies
            List<HarvestSpiceGrid> freeGrid = new List<HarvestSpiceGrid>();
            foreach (HarvestSpiceGrid[] grids in map.grids)
            {
                foreach (HarvestSpiceGrid g in grids)
                {
                    freeGrid.Add(g);
                }
            }
            // Starting past the end forces the list to be shuffled before the first cell is taken.
            int nextHarvestSpiceGridIndex = Int32.MaxValue; // Force to shuffle first

            for (int i = 0; i < candyCount.Length; i++)
            {
                int candySize = candyCount[i];
                
                // Try best effort to find a random place that has candy tile set size x
                bool isPlaced = false;
                // Up to 20 anchors are tried per candy. A candy that fits none of them is dropped,
                // so fewer treasures than chunks can be placed.
                for (int j = 0; j < 20; j++) // Some hard limit to prevent like infinite loop
                {
                    if (isPlaced)
                    {
                        break;
                    }

                    // When the cursor runs off the end, the same cell list is reshuffled and read
                    // again from the start.
                    if (nextHarvestSpiceGridIndex >= freeGrid.Count)
                    {
                        freeGrid = ArrayUtil.ShuffleList(freeGrid, random);
                        nextHarvestSpiceGridIndex = 0;
                    }

                    // Each attempt draws a tile set for this candy size, passing size minus one,
                    // which also sets the number of cells the candy covers.
                    HarvestSpiceCandyTileSet candySetToPlace = HarvestSpiceTileSetCollection.Instance.GetNextCandyTileSetBySize(random, candySize - 1);
                    HarvestSpiceGrid g = freeGrid[nextHarvestSpiceGridIndex++];
                    indexOfCandyTable = ArrayUtil.Shuffle(indexOfCandyTable, random);
                    // Tries every rotation around this anchor before the outer loop moves on to
                    // another cell.
                    foreach (int rotateAmount in indexOfCandyTable)
                    {
                        List<Vector2Int> tileSetPlacement = new List<Vector2Int>();
                        foreach (Vector2Int desiredPos in candySetToPlace.positions)
                        {
                            Vector2Int rotatedPos =
                                HarvestSpiceUtil.RotateGrid(desiredPos.x, desiredPos.y, rotateAmount);
                            Vector2Int translatedPos =
                                HarvestSpiceUtil.TranslateGrid(rotatedPos.x, rotatedPos.y, g.pos.x, g.pos.y);
                            tileSetPlacement.Add(translatedPos);
                        }

                        isPlaced = true;
                        foreach (Vector2Int g2 in tileSetPlacement)
                        {
                            // Every covered cell must be on the map. Unlike the cookie pass, no
                            // cell may hang over the edge.
                            if (g2.x < 0 || g2.x >= map.Width || g2.y < 0 || g2.y >= map.Height)
                            {
                                isPlaced = false;
                                break;
                            }

                            // Candies may not overlap each other, but they are free to sit under
                            // any cookie.
                            if (map.IsHasHiddenTreasureOnGrid(g2.x, g2.y))
                            {
                                isPlaced = false;
                                break;
                            }
                        }

                        // Not overlapping with other existing candy
                        if (isPlaced)
                        {
                            // The rotation step times 60 is stored with the treasure, together
                            // with the tile set's base value and id.
                            HarvestSpiceTreasure treasure = new HarvestSpiceTreasure(
                                treasureUUID++,
                                tileSetPlacement.ToArray(),
                                rotateAmount * 60,
                                candySetToPlace.value,
                                candySetToPlace.id
                                );
                            map.hiddenTreasures.Add(treasure);
                            break; // Successfully placed the candy so we move on to the next candy.
                        }
                    }
                }
            }
            // Records how many candies were actually placed, which can be fewer than the number of
            // chunks.
            map.totalStartingTreasures = map.hiddenTreasures.Count;
            
            // Randomize the candy value and normalize the token reward
            int expectedTokenCount = 1400;
            // Picks the token budget for the whole map: 35% 1400, 30% 1500, 25% 1600, 10% 1800.
            Fix64 candyRewardRandom = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
            if (candyRewardRandom <= Fix64Util.Percent(35))
            {
                expectedTokenCount = 1400;
            }
            else if (candyRewardRandom <= Fix64Util.Percent(65))
            {
                expectedTokenCount = 1500;
            }
            else if (candyRewardRandom <= Fix64Util.Percent(90))
            {
                expectedTokenCount = 1600;
            }
            else
            {
                expectedTokenCount = 1800;
            }

            int totalCandyTokenBefore = 0;
            List<Fix64> chance = null;
            candyRewardRandom = Fix64Util.Range(random, Fix64.Zero, Fix64.One);
            // Picks a weighting pattern: none, one candy at 0.75x and one at 1.25x, or two at
            // 0.66x and one at 1.66x. The list is then padded with 1.0 for the remaining candies.
            if (candyRewardRandom <= Fix64Util.Percent(33))
            {
                chance = new List<Fix64> { };
            }
            else if (candyRewardRandom <= Fix64Util.Percent(66))
            {
                chance = new List<Fix64> { Fix64Util.Percent(75), Fix64Util.Percent(125) };
            }
            else
            {
                chance = new List<Fix64> { Fix64Util.Percent(66), Fix64Util.Percent(66), Fix64Util.Percent(166) };
            }

            // With more weights than candies, the extra weights are left unused. For example, two
            // candies with the three-weight pattern use only the first two weights after the
            // shuffle.
            while (chance.Count < map.hiddenTreasures.Count)
            {
                chance.Add(Fix64.One);
            }
            // Shuffling spreads the weights randomly over the candies.
            chance = ArrayUtil.ShuffleList(chance, random);
            for (int i = 0; i < map.hiddenTreasures.Count; i++)
            {
                HarvestSpiceTreasure treasure = map.hiddenTreasures[i];
                // Each base value is multiplied by its weight and rounded, and the results are
                // summed for normalisation.
                treasure.value = Fix64Util.RoundToInt((Fix64)treasure.value * chance[i]);
                totalCandyTokenBefore += treasure.value;
            }
            
            // Normalize the value
            for (int i = 0; i < map.hiddenTreasures.Count; i++)
            {
                // Scales each value to its share of the budget. For example, values 100, 200, 100
                // (sum 400) with a budget of 1500 become 375, 750, 375. Rounding can make the
                // total differ slightly from the budget.
                HarvestSpiceTreasure treasure = map.hiddenTreasures[i];
                // Each candy should take the same proportion of tokens
                treasure.value = Fix64Util.RoundToInt((Fix64)expectedTokenCount * (Fix64)treasure.value / (Fix64)totalCandyTokenBefore);
            }
        }

        /// <summary>
        /// Applies one dig. The dug cell loses 2 hp and every cell under a bonus offset loses 1,
        /// with hp clamped at 0. Cells off the map are ignored. Returns every cell touched, for the
        /// view to animate.
        /// </summary>
        private List<HarvestSpiceGrid> Dig(HarvestSpiceMap map, Vector2Int digPos, out bool isSuperDig)
        {
            // Callers must stop digging when no digs are left; HandleViewDigRequested opens the
            // continue dialog at that point.
            if (map.numDigsLeft <= 0)
            {
                throw new UnityException("BuffEarth.Dig out of digs!");
            }

            isSuperDig = false;

            List<HarvestSpiceGrid> changedGrids = new List<HarvestSpiceGrid>();

            HarvestSpiceGrid grid = map.GetGrid(digPos.x, digPos.y);
            if (grid != null)
            {
                // For example, a 3 hp single cookie that is dug directly drops to 1, and a 2 hp
                // cookie drops to 0.
                grid.hp = (short)Mathf.Max(0, grid.hp - 2);
                changedGrids.Add(grid);
            }

            // A fresh list is built so the super fork offsets are added only for this dig, without
            // changing the map's normal bonus shape.
            List<Vector2Int> bonusDigPos = new List<Vector2Int>();
            bonusDigPos.AddRange(map.bonusDigPos);
            // Super fork bonus dig works first
            if (map.superForkUseCount > 0)
            {
                // isSuperDig tells the view that this dig used the super fork offsets.
                bonusDigPos.AddRange(map.superBonusDigPos);
                map.superForkUseCount--;
                isSuperDig = true;
            }
            
            foreach (Vector2Int bonusPos in bonusDigPos)
            {
                // Offsets are relative to the dug cell, so the same shape follows every dig.
                Vector2Int translatedBonusPos = HarvestSpiceUtil.TranslateGrid(bonusPos.x, bonusPos.y, digPos.x, digPos.y);
                grid = map.GetGrid(translatedBonusPos.x, translatedBonusPos.y);
                if (grid != null)
                {
                    grid.hp = (short) Mathf.Max(0, grid.hp - 1);
                    changedGrids.Add(grid);
                }
            }

            // The clamp keeps the count at zero or above.
            map.numDigsLeft = Mathf.Max(0, map.numDigsLeft - 1);

            return changedGrids;
        }

        /// <summary>
        /// A treasure counts as revealed when none of its cells is both on the map and above 0 hp.
        /// It stays in hiddenTreasures until RevealTreasure moves it.
        /// </summary>
        private List<HarvestSpiceTreasure> GetTreasuresRevealed(HarvestSpiceMap map)
        {
            List<HarvestSpiceTreasure> treasuresRevealed = new List<HarvestSpiceTreasure>();
            for (int i = 0; i < map.hiddenTreasures.Count; i++)
            {
                HarvestSpiceTreasure treasure = map.hiddenTreasures[i];
                bool isTreasureRevealed = true;
                foreach (Vector2Int treasurePos in treasure.pos)
                {
                    HarvestSpiceGrid grid = map.GetGrid(treasurePos.x, treasurePos.y);
                    if (grid != null && grid.hp > 0)
                    {
                        // Still not fully revealed
                        isTreasureRevealed = false;
                        break;
                    }
                }
                if (isTreasureRevealed)
                {
                    treasuresRevealed.Add(treasure);
                }
            }

            return treasuresRevealed;
        }

        /// <summary>
        /// Moves the first treasure with a matching id from hidden to found. The loop exits right
        /// after the removal, so indices are not disturbed.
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
        /// Runs the reward flow on the view rather than on the overlay, which this flow closes
        /// partway through.
        /// </summary>
        private void OnGameDone(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
        {
            context.view.StartCoroutine(HandleRewardGain(context, overlay, unit));
        }

        private SpecialGuestConfirmDialog OpenConfirmDialog(Action acceptedCallback, Action rejectedCallback) {
            SpecialGuestConfirmDialog dialog = SpecialGuestViewUtil.InstantiateConfirmDialog(
                new SkyAssetPrefab(AssetLoadType.Local, "liveevent/staticstore/earth/prefabs", "EarthConfirmDialog"),
                acceptedCallback,
                rejectedCallback
            );

            // The description is filled with the display name of the hammer consumable.
            dialog.descText.SetText(new StringParamLoc(ScriptLocalization.LiveEvent_HarvestSpice.HowToPlay3, SpecTypeExt.ToNameString(SpecTypeDefine.CONSUMABLE_EARTH_HAMMER_RARITY_1)));
            
            dialog.Open();
            return dialog;
        }

        /// <summary>
        /// Opens the minigame overlay on the current game state and routes each dig the view
        /// requests into HandleViewDigRequested.
        /// </summary>
        private void OpenGameOverlay(GameLogicContext context, Unit unit)
        {
            SkyAssetPrefab gameOverlayPrefab =
                new SkyAssetPrefab(AssetLoadType.Local, "liveevent/staticstore/earth/prefabs", "EarthGameOverlay");
            HarvestSpiceGameOverlay overlay =
                MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<HarvestSpiceGameOverlay>(
                    gameOverlayPrefab);
            // The overlay reads the state's map, so this has to run after HandleStateEarthGame has
            // set the state.
            overlay.Initialize(context.game, context.view, unit.unitState as UnitStateEarthGame);
            overlay.Open();
            overlay.viewDigRequested -= (digPos) => OnViewDigRequested(context, overlay, unit, digPos);
            overlay.viewDigRequested += (digPos) => OnViewDigRequested(context, overlay, unit, digPos);
        }

        private void OnViewDigRequested(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit,
            Vector2Int digPos)
        {
            overlay.StartCoroutine(HandleViewDigRequested(context, overlay, unit, digPos));
        }

        /// <summary>
        /// Handles one dig. It updates the model, animates the result, then moves every fully
        /// uncovered candy to found and waits for all reveal animations. Afterwards it either ends
        /// the game or, when digs have run out with candies still hidden, offers a continue.
        /// </summary>
        private IEnumerator HandleViewDigRequested(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit,
            Vector2Int digPos)
        {
            UnitStateEarthGame gameState = unit.unitState as UnitStateEarthGame;

            // The map and digs remaining are changed before the view is told, so the view shows
            // the new state.
            var changedGrids = Dig(gameState.map, digPos, out bool isSuperDig);
            HarvestSpiceGameOverlayController.OnModelDigDone(context.game, context.view, overlay, gameState.map, digPos, changedGrids, isSuperDig);

            // Need to take fully opened candies from the model out first, so that we dont re-process opened candy at back turn
            var treasuresRevealed = GetTreasuresRevealed(gameState.map);
            if (treasuresRevealed != null && treasuresRevealed.Count > 0)
            {
                List<Coroutine> revealCoroutines = ListPool<Coroutine>.Get();
                foreach (HarvestSpiceTreasure treasure in treasuresRevealed)
                {
                    // Moving the candy to found before the animation means a later dig cannot
                    // report it again while the animation is still playing.
                    RevealTreasure(gameState.map, treasure.treasureUUID); // Update the model before so we don't double count
                    revealCoroutines.Add(overlay.StartCoroutine(HarvestSpiceGameOverlayController.OnModelTreasureRevealed(context.game, context.view, overlay, gameState.map, treasure)));
                }
                // The reveal animations all run at the same time; waiting on each in turn finishes
                // once the slowest one is done.
                foreach (var revealCoroutine in revealCoroutines)
                {
                    yield return revealCoroutine;
                }

                ListPool<Coroutine>.Release(revealCoroutines);
            }

            // Finding every candy ends the game at once, even if digs remain.
            if (gameState.map.hiddenTreasures.Count == 0)
            {
                OnGameDone(context, overlay, unit);
            }
            else if (gameState.map.numDigsLeft <= 0 && gameState.map.hiddenTreasures.Count > 0)
            {
                // A short pause lets the last dig's animation settle before the dialog covers it.
                yield return new WaitForSeconds(0.75f);

                OpenContinueDialog(context, overlay, unit);
            }
        }

        /// <summary>
        /// Shows the found and missed candies with the continue options: an ad for more digs, gems
        /// for more, or cancel to collect rewards.
        /// </summary>
        private void OpenContinueDialog(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
        {
            UnitStateEarthGame gameState = unit.unitState as UnitStateEarthGame;
            HarvestSpiceMissedCandiesDialog dialog =
                MonoBehaviourSingleton<UIOverlayController>.instance
                    .CreateOverlay<HarvestSpiceMissedCandiesDialog>(overlay.missedCandiesDialogPrefab);
            // An ad offer of zero digs is passed when no ads remain.
            dialog.Initialize(context.game, context.view, 
                gameState.map.foundTreasures, 
                gameState.map.hiddenTreasures, 
                gameState.map.numAdsRemain <= 0 ? 0 : watchAdsDigsCount, 
                useGemsDigCount, 
                LootData.Chest.ChestGems(continueGemsCost));
            dialog.Open();

            dialog.onWatchAdsButtonClick -= () => OnViewWatchAdsToContinueRequested(context, unit, overlay, dialog);
            dialog.onWatchAdsButtonClick += () => OnViewWatchAdsToContinueRequested(context, unit, overlay, dialog);
            dialog.onUseGemsButtonClick -= () => OnViewUseGemsToContinueRequested(context, unit, overlay, dialog);
            dialog.onUseGemsButtonClick += () => OnViewUseGemsToContinueRequested(context, unit, overlay, dialog);
            dialog.onCancel -= () => OnGameDone(context, overlay, unit);
            dialog.onCancel += () => OnGameDone(context, overlay, unit);
        }

        /// <summary>
        /// Builds the reward dialog. Which multiply button appears depends on the cost: ads show
        /// the normal accept button, any other cost shows the alternate button with its price, and
        /// no cost hides both. The multiplier is shown with one decimal, for example 1.5 as "1.5".
        /// </summary>
        private SpecialGuestWatchAdsOrAltCostDialog OpenCollectRewardsDialog(
            CoreGame game,
            CoreGameView gameView,
            SkyAssetPrefab dialogPrefab,
            LootData.Chest reward,
            float rewardMult,
            LootData.Chest rewardMultCost,
            Action watchAdsCallback,
            Action altCostCallback,
            Action noAdsCallback)
        {
            SpecialGuestWatchAdsOrAltCostDialog
                dialog = SpecialGuestViewUtil.InstantiateWatchAdsDialog(game, gameView, dialogPrefab) as SpecialGuestWatchAdsOrAltCostDialog;
            dialog.GetComponent<UIChest>().Initialize(game, gameView, reward);

            // The returned index picks one of the description keys built below.
            int mainDescNumber = game.Random.Range(0, 1);
            StringParamLoc mainDesc = new StringParamLoc($"LiveEvent/Earth/RewardDesc{mainDescNumber}");
            dialog.descText.SetText(mainDesc);

            if (rewardMultCost != null)
            {
                if (rewardMultCost.specType == SpecTypeDefine.AD_VIDEO_ASSET)
                {
                    dialog.acceptButton.gameObject.SetActive(true);
                    dialog.altCostAcceptButton.gameObject.SetActive(false);
                    dialog.acceptButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.Common.MultiplyRewards, rewardMult.ToString("0.0")));
                }
                else
                {
                    dialog.acceptButton.gameObject.SetActive(false);
                    dialog.altCostAcceptButton.gameObject.SetActive(true);
                    dialog.altCostAcceptButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.Common.MultiplyRewards, rewardMult.ToString("0.0")));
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
        /// Continue by ad. The dialog is the guard, and the throw covers a request made with no ads
        /// left. Only a successful ad uses up one ad and refills digs.
        /// </summary>
        private void OnViewWatchAdsToContinueRequested(GameLogicContext context, Unit unit,
            HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
        {
            UnitStateEarthGame gameState = unit.unitState as UnitStateEarthGame;
            if (gameState.map.numAdsRemain <= 0)
            {
                throw new UnityException("BuffEarth.OnWatchAdsToContinue Cannot watch ads!");
            }

            context.ai.WatchAd("SpecialGuest_Earth", SkyAdsCategory.EVENT_DIG_AGAIN_AD, (result) =>
            {
                if (result)
                {
                    UnitStateEarthGame state = unit.unitState as UnitStateEarthGame;
                    state.map.numAdsRemain = state.map.numAdsRemain - 1;
                    // This sets the dig count to 3 rather than adding to it; the count is zero
                    // when this dialog appears.
                    state.map.numDigsLeft = watchAdsDigsCount;
                    OnContinue(context, unit, overlay, dialog);
                }
            });
        }

        /// <summary>
        /// Continue by gems. It checks the balance, closes the dialog as a continue, sets digs to
        /// 10 and spends 60 gems.
        /// </summary>
        private void OnViewUseGemsToContinueRequested(GameLogicContext context, Unit unit,
            HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
        {
            if (context.game.GetResourceCount(SpecTypeDefine.CURRENCY_GEMS_RARITY_1) < this.continueGemsCost)
            {
                throw new UnityException("BuffEarth.OnUseGemsToContinue Not enough gems!");
            }

            if (dialog != null)
            {
                // IsContinue is set before Close, so the dialog can tell that closing it continues
                // the game.
                dialog.IsContinue = true;
                dialog.Close();
            }

            UnitStateEarthGame gameState = unit.unitState as UnitStateEarthGame;
            gameState.map.numDigsLeft = useGemsDigCount;
            context.game.ConsumeCost(LootData.Chest.ChestGems(continueGemsCost));

            OnContinue(context, unit, overlay, dialog);
        }

        /// <summary>
        /// Hands the continue to the dialog and overlay controllers, so the view reflects the
        /// refilled dig count.
        /// </summary>
        private void OnContinue(GameLogicContext context, Unit unit, HarvestSpiceGameOverlay overlay, HarvestSpiceMissedCandiesDialog dialog)
        {
            HarvestSpiceMissedCandiesDialogController.OnContinue(dialog);
            HarvestSpiceGameOverlayController.OnContinue(context.game, context.view, overlay, unit.unitState as UnitStateEarthGame);
        }
        
        /// <summary>
        /// Sums the found candy values into the token reward and offers the multiplier, waiting on
        /// callbacks through polled flags. It then shows the loot popup, closes the game and
        /// dismisses the guest. The optional fly-up plays next, and only after that is the loot
        /// granted.
        /// </summary>
        private IEnumerator HandleRewardGain(GameLogicContext context, HarvestSpiceGameOverlay overlay, Unit unit)
        {
            UnitStateEarthGame gameState = unit.unitState as UnitStateEarthGame;

            int tokensFound = 0;
            foreach (HarvestSpiceTreasure treasure in gameState.map.foundTreasures)
            {
                tokensFound += treasure.value;
            }
            LootData.Chest finalReward = LootData.Chest.ChestEventTokenEarth(tokensFound);


            // dialogState values: 0 waiting, 1 ad finished (success in isWatchAdSuccess), 2
            // alternate cost affordable, -1 declined. The coroutine polls until it is no longer 0.
            bool isWatchAdSuccess = false;
            int dialogState = 0;
            OpenCollectRewardsDialog(context.game, context.view, 
                new SkyAssetPrefab(AssetLoadType.Local, "liveevent/staticstore/earth/prefabs",
                    "EarthCollectRewardsDialog"), 
                finalReward,
                (float)gameState.map.finalTokenMul,
                gameState.map.finalTokenMulCost, 
                () =>
                {
                    context.ai.WatchAd(
                        "SpecialGuest_Earth",
                        SkyAdsCategory.EVENT_DIG_AGAIN_AD,
                        (result) =>
                        {
                            isWatchAdSuccess = result;
                            dialogState = 1;
                        }
                    );
                }, 
                () =>
                {
                    if (context.game.IsHaveEnough(gameState.map.finalTokenMulCost))
                    {
                        // When the player cannot pay, the store opens and dialogState stays 0, so
                        // the coroutine keeps waiting for another choice.
                        dialogState = 2;
                    }
                    else
                    {
                        StoreOverlayController.OpenStoreByChestWhenNotEnough(context.game, context.view, gameState.map.finalTokenMulCost);
                    }
                },
                () => { dialogState = -1; }
            );
            while (dialogState == 0)
            {
                yield return null;
            }

            if (dialogState == 2)
            {
                // The alternate cost is charged only after the wait, once the player's choice is
                // final.
                context.game.ConsumeCost(gameState.map.finalTokenMulCost);
            }

            if (dialogState == 2 || (dialogState == 1 && isWatchAdSuccess))
            {
                // For example, 1500 tokens at 1.5x become 2250; a failed ad leaves the reward
                // unmultiplied.
                finalReward.dropCount *= (SkyNum)(float)gameState.map.finalTokenMul;
            }

            // Show Gain
            bool isLootGainDone = false;
            LootGainSubView lootGainView = context.view.GetSubView<LootGainSubView>();
            lootGainView.PlayLootGain(context.game, context.view, finalReward, null, default(LootGainSubView.LootGainOverlayOptions), false, default(LootGainSubView.FlyupOptions), () => { isLootGainDone = true; });
            // Polls once per frame until the popup's completion callback fires.
            while (!isLootGainDone)
            {
                yield return null; // Wait for player to close the pop-up first before continue, which will make "GrantLoot()" to happen.
            }

            overlay.Close();
            // Called here, after the popup closes, so the guest leaves and the locks are released
            // before the tokens are granted.
            HandleEarthGuestLeaves(context, unit);

            // GainLoot with fly-up effect
            if (lootGainView.IsSupportFlyUpLootGain(finalReward))
            {
                // Reset state
                isLootGainDone = false;
                // The done flag is reused here, so it is reset before this second wait.
                lootGainView.PlayFlyUpLootGain(context.view, finalReward, default(LootGainSubView.FlyupOptions), () => { isLootGainDone = true; });
                while (!isLootGainDone)
                {
                    yield return null;
                }
            }

            // Granted last, after all popups and animations have finished.
            context.game.GrantLoot(finalReward);

        }

        /// <summary>
        /// Lines of the intro conversation between the guest and the promoter staff; shown only
        /// before the guest is unlocked.
        /// </summary>
        private DialogSequence GetIntroDialogSequence()
        {
            return DialogSequence.Create(
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Earth.A_FutureKen_WhatYear),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Earth.B_Promoter21Century),
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Earth.C_FutureKen_TooLate),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Earth.D_PromoterWhat),
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Earth.E_FutureKen_Cat),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Earth.F_PromoterTrash),
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Earth.G_FutureKen_Metal,
                    ScriptLocalization.SpecialGuestDialog_Earth.H_FutureKen_Trash,
                    ScriptLocalization.SpecialGuestDialog_Earth.I_FutureKen_Evolve),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Earth.J_PromoterBleak),
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Earth.K_FutureKen_TurningPoint,
                    ScriptLocalization.SpecialGuestDialog_Earth.L_FutureKen_SaveEarth),
                DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Earth.M_PromoterDo),
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Earth.N_FutureKen_LastTime,
                    ScriptLocalization.SpecialGuestDialog_Earth.O_FutureKen_BigCorp,
                    ScriptLocalization.SpecialGuestDialog_Earth.P_FutureKen_Powerless),
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Right,
                    ScriptLocalization.SpecialGuestDialog_Earth.Q_FutureKen_StartSmall,
                    ScriptLocalization.SpecialGuestDialog_Earth.R_FutureKen_GoBigger,
                    ScriptLocalization.SpecialGuestDialog_Earth.S_FutureKen_Colllectively),
                DialogMessage.Create("EarthSpecialUnitData", UnitSpeechBubble.Position.Left,
                    ScriptLocalization.SpecialGuestDialog_Earth.T_FutureKen_Colllectively)
            );
        }

        /// <summary>
        /// Reports zero seconds of cooldown for any number of charges.
        /// </summary>
        protected override int GetCDSecByCharges(Generator random, short numCharges)
        {
            return 0;
        }

        /// <summary>
        /// Counts how many maps have been generated, stored in the live event data store with a
        /// default of 0. Its parity picks the reward multiplier offer.
        /// </summary>
        protected int GetNumTimesMapGenerated(CoreGame game)
        {
            return game.liveEventManager.GetDataStoreValue(nameof(BuffEarth) + ".MapGenerationTimes", 0);
        }
        /// <summary>
        /// Reads the counter, adds one and writes it back under the same key as
        /// GetNumTimesMapGenerated.
        /// </summary>
        protected void IncTimesMapGenerated(CoreGame game)
        {
            int curr = game.liveEventManager.GetDataStoreValue(nameof(BuffEarth) + ".MapGenerationTimes", 0);
            game.liveEventManager.SetDataStoreValue(nameof(BuffEarth) + ".MapGenerationTimes", curr + 1);
        }
    }
}
