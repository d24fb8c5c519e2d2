/*
 * Runs a festival minigame in which the player digs through a grid of cookies to uncover hidden
 * candy treasures worth festival currency. Clicking the special guest opens a confirm dialog.
 * Accepting, once the unit is in its minigame state, opens the game overlay.
 * GenerateCookieCrackerMap builds the board in a fixed order: the bonus dig shape, the cookies and
 * then the treasures. It also picks the final multiplier offer from a generation counter kept in
 * the festival data store. Every dig request from the view lowers cell hp and reveals any treasure
 * whose cells are fully cleared. The game then ends, or it offers ad or gem continues once the
 * digs run out. All play state lives in the map held by the unit's UnitStateFestCookieCracker. The
 * reward flow sums the found treasure values, offers collect or multiply, grants the loot and
 * marks the guest as played.
 */
using I2.Loc;
using Miraren;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public abstract class FestivalCookieCrackerController : FestivalController
    {
        /// <summary>
        /// Built lazily by GetTileSetCollection on first use, then shared by every map this
        /// controller instance generates.
        /// </summary>
        private CookieCrackerTileSetCollection tileSetCollection_;

        /// <summary>
        /// Gem price of the 2.0x final reward multiplier, offered on odd generation counts.
        /// </summary>
        private const int GEM_MUL_COST = 25;

        public Miraren.SkyAssetSprite[] CrackSprites { get; protected set; }

        public global::AssetData[] CrackMasks { get; protected set; }

        /// <summary>
        /// Digs granted by an ad continue. These replace numDigsLeft rather than adding to it. The
        /// continue dialog is passed 0 instead once the map has no ads left.
        /// </summary>
        private int watchAdsDigsCount = 5;

        /// <summary>
        /// Digs granted by a gem continue. These also replace numDigsLeft instead of adding to it.
        /// </summary>
        private int useGemsDigCount = 10;

        /// <summary>
        /// Gems charged for a continue. The Diamond count is checked against this before anything
        /// is consumed.
        /// </summary>
        private int continueGemsCost = 25;

        /// <summary>
        /// Festival currency totals that one play's treasure values are rescaled to.
        /// GenerateCookieCrackerCandies picks A, B, C or D with chances of 20%, 55%, 15% and 10%.
        /// </summary>
        public const int FEST_CURRENCY_PER_PLAY_A = 170;
        public const int FEST_CURRENCY_PER_PLAY_B = 200;
        public const int FEST_CURRENCY_PER_PLAY_C = 220;
        public const int FEST_CURRENCY_PER_PLAY_D = 250;

        /// <summary>
        /// Gives each generated treasure an id that RevealTreasure matches on. It belongs to the
        /// controller instance and is never reset, so ids keep rising across maps.
        /// </summary>
        private int treasureUUID = 1;

        public override void OnSpecialGuestClicked(GardenLogicContext context, Unit unit)
        {
            // get config
            SkyAssetPrefab confirmDialogPrefab = GetSpecialGuestConfirmDialogPrefab();

            // Open Dialog
            ViewUIUtil.DialogConfirmData dialogConfirmData = new ViewUIUtil.DialogConfirmData();
            dialogConfirmData.title = GetFestivalName();
            // Each callback reads unit.unitState when it fires, not when the dialog opens. If the
            // unit has left the confirm state by then, only an error is logged.
            dialogConfirmData.acceptCallback = () =>
            {
                if (unit.unitState is UnitStateFestConfirmDialog confirmDialog)
                {
                    // Status 1 records acceptance and status 0 records rejection.
                    confirmDialog.status = 1;
                }
                else
                {
                    SkyDebug.LogError("FestivalCookieCrackerController].OnSpecialGuestClick Not UnitStateFestConfirmDialog");
                }
            };
            dialogConfirmData.rejectCallback = () =>
            {
                if (unit.unitState is UnitStateFestConfirmDialog confirmDialog)
                {
                    confirmDialog.status = 0;
                }
                else
                {
                    SkyDebug.LogError("FestivalCookieCrackerController].OnSpecialGuestClick Not UnitStateFestConfirmDialog");
                }
            };
            var dialog = ViewUIUtil.OpenConfirmDialog(context.Game, context.View, confirmDialogPrefab, dialogConfirmData);

            // update unit info
            dialog.GetComponent<UIUnitInfo>().Initialize(context.Game, context.View, unit.templateId);
            // update howtoplay
            HowToPlayView howToPlayView = dialog.GetComponentInChildren<HowToPlayView>();
            if (howToPlayView != null)
            {
                howToPlayView.howToPlay1Text.SetText(ScriptLocalization.Festival_CookieCracker.HowToPlay1);
                howToPlayView.howToPlay2Text.SetText(ScriptLocalization.Festival_CookieCracker.HowToPlay2);
                // The third how-to-play line takes the festival currency's name as its parameter.
                howToPlayView.howToPlay3Text.SetText((string)new StringParamLoc(ScriptLocalization.Festival_CookieCracker.HowToPlay3, GetFestivalCurrency().GetName()));
            }
        }

        /// <summary>
        /// Does nothing unless the player accepted and the unit has already entered the minigame
        /// state. In that case the overlay opens.
        /// </summary>
        public override void OnSpecialGuestConfirmed(GardenLogicContext context, Unit unit, bool isAccept)
        {
            if (isAccept && unit.unitState is UnitStateFestMiniGame)
            {
                OpenMiniGameOverlay(context, unit);
            }
        }

        /// <summary>
        /// Sets status 2 for a finished play and 1 otherwise. The only caller here passes true, at
        /// the end of HandleRewardGain.
        /// </summary>
        private void HandleSpecialGuestLeave(GardenLogicContext context, Unit unit, bool isPlayed)
        {
            if (unit.unitState is UnitStateFestMiniGame festMiniGameState)
            {
                festMiniGameState.status = isPlayed ? 2 : 1;
            }
        }

        protected virtual SkyAssetPrefab GetRewardConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AddressableKey, "festival/shared/minigames/cookiecracker/prefabs", "CookieCrackerRewardClaimDialog");
        }


        public abstract void InitializeCrackSprites();
        /// <summary>
        /// Created on first request so the subclass factory runs once per controller instance.
        /// </summary>
        public CookieCrackerTileSetCollection GetTileSetCollection()
        {
            if (tileSetCollection_ == null)
            {
                tileSetCollection_ = CreateTileSetCollection();
            }
            return tileSetCollection_;
        }

        protected abstract SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab();
        protected abstract CookieCrackerTileSetCollection CreateTileSetCollection();

        protected abstract SkyAssetPrefab GetMiniGameViewPrefab();

        /// <summary>
        /// Board is 5 by 11 and starts with 10 digs. Cookies are placed before treasures, and
        /// hiddenTreasures is cleared so the treasure overlap checks start from an empty list.
        /// </summary>
        protected CookieCrackerMap GenerateCookieCrackerMap(BaseGame game, RandomUtil.Generator random)
        {
            int width = 5;
            int height = 11;
            Vector2Int[] bonusDig = GenerateBonusDigPos(random);
            int baseDigNum = 10;
            int digBonus = 0;
            CookieCrackerMap map = new CookieCrackerMap(width, height, baseDigNum + digBonus, 999, bonusDig);

            // generate cookie map
            GenerateCookies(map, random);
            map.hiddenTreasures.Clear();

            // candies
            GenerateCookieCrackerCandies(map, random);

            // The multiplier offer alternates between plays. With the counter at 0 the map offers
            // 1.5x for one ad, at 1 it offers 2.0x for 25 gems, at 2 it offers 1.5x again, and so
            // on.
            if (GetNumTimesMapGenerated(game) % 2 == 0)
            {
                map.finalTokenMul = 1.5f;
                map.finalTokenMulCost = LootChest.ChestWatchAd(1);
            }
            else
            {
                map.finalTokenMul = 2.0f;
                map.finalTokenMulCost = LootChest.ChestGems(GEM_MUL_COST);
            }

            // Incremented only after the parity is read, so the next map gets the other offer.
            IncTimesMapGenerated(game);

            return map;
        }

        /// <summary>
        /// Returns three offsets from the dig point that each dig also hits for 1 hp. One of four
        /// fixed shapes is chosen, with the last shape taking any roll other than 0, 1 or 2. Every
        /// offset is then turned by the same random rotation out of six.
        /// </summary>
        private Vector2Int[] GenerateBonusDigPos(RandomUtil.Generator random)
        {
            int r = random.Range(0, 4);
            // hard-coded shapes
            Vector2Int[] origBonusDigRelPos = null;
            if (r == 0)
            {
                origBonusDigRelPos = new Vector2Int[]
                {
                    new Vector2Int(-1, 1),
                    new Vector2Int(-1, 0),
                    new Vector2Int( 0,-1)
                };
            }
            else if (r == 1)
            {
                origBonusDigRelPos = new Vector2Int[]
                {
                    new Vector2Int(-1,-1),
                    new Vector2Int(-1, 1),
                    new Vector2Int( 1, 0)
                };
            }
            else if (r == 2)
            {
                origBonusDigRelPos = new Vector2Int[]
                {
                    new Vector2Int(-1, 0),
                    new Vector2Int(-1,-1),
                    new Vector2Int( 0,-1)
                };
            }
            else
            {
                origBonusDigRelPos = new Vector2Int[]
                {
                    new Vector2Int(-1, 0),
                    new Vector2Int( 1, 0),
                    new Vector2Int( 0, 2)
                };
            }
            int numRotate = random.Range(0, 6); // 6 different rotation states
            List<Vector2Int> bonusDig = new List<Vector2Int>();
            foreach (var vec in origBonusDigRelPos)
            {
                bonusDig.Add(CookieCrackerUtil.RotateGrid(vec.x, vec.y, numRotate));
            }
            return bonusDig.ToArray();
        }


        /// <summary>
        /// Sets hp and a tile set on every grid cell in three passes. Single-cell special cookies
        /// get 3 hp, then at most one large cookie gets 2 hp, then regular cookies of two kinds get
        /// 2 hp. Each pass removes its cells from the shared candidate list, so no cell is assigned
        /// twice.
        /// </summary>
        private void GenerateCookies(CookieCrackerMap map, RandomUtil.Generator random)
        {
            // num special cookies
            float r = random.Range(0.0f, 1.0f);
            int numSpecialCookies = 0;
            // Special cookie count runs cumulatively: 0 up to 0.2, 3 up to 0.4, 4 up to 0.6, 5 up
            // to 0.8, 6 up to 0.9, 7 up to 0.95 and 8 above that.
            if (r <= 0.2f) // 20% - 0
            {
                numSpecialCookies = 0;
            }
            else if (r <= 0.4f) // 20% - 3
            {
                numSpecialCookies = 3;
            }
            else if (r <= 0.6f) // 20% - 4
            {
                numSpecialCookies = 4;
            }
            else if (r <= 0.8f) // 20% - 5
            {
                numSpecialCookies = 5;
            }
            else if (r <= 0.9f) // 10% - 6
            {
                numSpecialCookies = 6;
            }
            else if (r <= 0.95f) // 5% - 7
            {
                numSpecialCookies = 7;
            }
            else // 5% - 8
            {
                numSpecialCookies = 8;
            }

            List<CookieCrackerGrid> potentialCandidates = new List<CookieCrackerGrid>();
            foreach (var gridArray in map.grids)
            {
                foreach (var grid in gridArray)
                {
                    potentialCandidates.Add(grid);
                }
            }
            // After the shuffle, taking from the front of the list gives random cells without
            // replacement.
            potentialCandidates = ArrayUtil.ShuffleList(potentialCandidates, random);

            CookieCrackerTileSetCollection tsc = GetTileSetCollection();

            // Generate special cookies
            for (int i = 0; i < numSpecialCookies; ++i)
            {
                // get first candidate in the list then remove it
                CookieCrackerGrid candidate = potentialCandidates[0];
                potentialCandidates.RemoveAt(0);

                // diamond cookie: 3 max dig, 1 grid
                candidate.maxHp = 3;
                candidate.hp = candidate.maxHp;

                // A fresh size-1 tile set is drawn for each special cookie, so the special cookies
                // on one board can differ.
                CookieCrackerCookieTileSet diamondCookie = tsc.GetNextSpecialCookieBySize(random, 1);
                candidate.tileSetId = diamondCookie.id;
                candidate.tileSetIndex = 0;
            }

            // Generate large cookie
            CookieCrackerCookieTileSet largeCookie = tsc.GetNextSpecialCookieBySize(random, 2);
            // A null here means the collection supplies no size-2 cookie, and the board then has
            // no large cookie.
            if (largeCookie != null)
            {
                r = random.Range(0.0f, 1.0f);
                if (r <= 1.0f) // 100% chance
                {
                    int candidateIndex = -1;
                    int rotation = -1;
                    // Only rotation 0 is in the order list, so the large cookie is tried unrotated
                    // at each anchor.
                    int[] rotOrder = new int[] { 0 };
                    // Candidates are tried in shuffled order, and the loop ends at the first
                    // anchor whose footprint fits.
                    for (int i = 0; i < potentialCandidates.Count && candidateIndex < 0; ++i)
                    {
                        CookieCrackerGrid curCandidate = potentialCandidates[i];
                        rotOrder = ArrayUtil.Shuffle(rotOrder, random);
                        for (int j = 0; j < rotOrder.Length; ++j)
                        {
                            int curRotation = rotOrder[j];

                            // check if valid
                            bool isValid = true;
                            int numEmpty = 0;
                            foreach (Vector2Int relPos in largeCookie.positions)
                            {
                                Vector2Int rotPos = CookieCrackerUtil.RotateGrid(relPos.x, relPos.y, curRotation);
                                Vector2Int absPos = CookieCrackerUtil.TranslateGrid(rotPos.x, rotPos.y, curCandidate.pos.x, curCandidate.pos.y);
                                CookieCrackerGrid grid = map.GetGrid(absPos.x, absPos.y);

                                // A footprint cell with no grid counts as off the board. Up to one
                                // such cell is allowed, as numEmpty < 2 below.
                                if (grid == null)
                                {
                                    numEmpty++;
                                }
                                else if (grid.tileSetId != null)
                                {
                                    // A footprint cell that already has a tile set, such as a
                                    // special cookie, rules out this anchor.
                                    isValid = false;
                                    break;
                                }
                            }

                            if (isValid && numEmpty < 2)
                            {
                                candidateIndex = i;
                                rotation = curRotation;
                                break;
                            }
                        }
                    }

                    if (candidateIndex >= 0)
                    {
                        CookieCrackerGrid startingPoint = potentialCandidates[candidateIndex];
                        for (int i = 0; i < largeCookie.positions.Length; ++i)
                        {
                            Vector2Int relPos = largeCookie.positions[i];
                            Vector2Int rotPos = CookieCrackerUtil.RotateGrid(relPos.x, relPos.y, rotation);
                            Vector2Int absPos = CookieCrackerUtil.TranslateGrid(rotPos.x, rotPos.y, startingPoint.pos.x, startingPoint.pos.y);
                            CookieCrackerGrid grid = map.GetGrid(absPos.x, absPos.y);

                            // Off-board footprint cells are skipped. tileSetIndex records which
                            // piece of the large cookie the cell holds.
                            if (grid != null)
                            {
                                grid.maxHp = 2;
                                grid.hp = grid.maxHp;
                                grid.tileSetId = largeCookie.id;
                                grid.tileSetIndex = i;
                                // Removing the cell keeps the regular-cookie pass from overwriting
                                // it.
                                potentialCandidates.Remove(grid);
                            }
                        }
                    }
                }
            }

            // Generate regular cookies
            r = random.Range(0.2f, 0.8f);
            // Splits the leftover cells between two regular cookie kinds. With 40 cells left and r
            // = 0.5, cells 0 to 19 get the first kind and cells 20 to 39 get the second.
            int largestCookieSizeStart = MathUtil.RoundToInt(r * potentialCandidates.Count);
            CookieCrackerCookieTileSet regularCookie = tsc.GetNextRegularCookie(random);
            for (int i = 0; i < potentialCandidates.Count; ++i)
            {
                // change cookie if cross break point
                if (i == largestCookieSizeStart)
                {
                    regularCookie = tsc.GetNextRegularCookie(random);
                }

                potentialCandidates[i].maxHp = 2;
                potentialCandidates[i].hp = potentialCandidates[i].maxHp;
                potentialCandidates[i].tileSetId = regularCookie.id;
                potentialCandidates[i].tileSetIndex = 0;
            }
        }

        /// <summary>
        /// Places hidden treasures and sets their currency values. A total size of 10 to 12 is
        /// split into pieces, and each piece gets a candy tile set anchored at a random cell with a
        /// random rotation. Values are then jittered and rescaled to one of the
        /// FEST_CURRENCY_PER_PLAY totals.
        /// </summary>
        private void GenerateCookieCrackerCandies(CookieCrackerMap map, RandomUtil.Generator random)
        {
            // generate TREASURE
            int totalItemSize = random.Range(10, 13);

            List<int> treasureTotalSizes = new List<int>();
            // Up to ten attempts to split the total into at most four pieces of size 2 to 4. For
            // example, a total of 11 split as 4, 4 and 3 gives three pieces and stops. If every
            // attempt gives more than four pieces, the last split is kept.
            for (int ii = 0; ii < 10; ++ii)
            {
                treasureTotalSizes.Clear();
                int tsize = totalItemSize;
                while (tsize > 0)
                {
                    int maxSize = Mathf.Min(4, totalItemSize);
                    // The final piece can overshoot what is left, so the piece sizes may add up to
                    // more than the total.
                    int candySize = random.Range(2, maxSize + 1);
                    treasureTotalSizes.Add(candySize);
                    tsize -= candySize;
                }

                if (treasureTotalSizes.Count <= 4)
                {
                    break;
                }
            }

            treasureTotalSizes = ArrayUtil.ShuffleList(treasureTotalSizes, random);

            int[] treasureTotalSizesArray = treasureTotalSizes.ToArray();
            int[] rots = new int[] { 0, 1, 2, 3, 4, 5 };
            treasureTotalSizesArray = ArrayUtil.Shuffle(treasureTotalSizesArray, random);

            List<CookieCrackerGrid> tmpGrids = new List<CookieCrackerGrid>();
            foreach (var gridArray in map.grids)
            {
                foreach (var grid in gridArray)
                {
                    tmpGrids.Add(grid);
                }
            }

            // Starting past the end forces a shuffle on first use. Anchors then cycle through
            // every cell in random order, and the list is reshuffled when it runs out.
            int ptr = int.MaxValue;

            CookieCrackerTileSetCollection tsc = GetTileSetCollection();

            for (int ii = 0; ii < treasureTotalSizesArray.Length; ++ii)
            {
                int tsize = treasureTotalSizesArray[ii];
                bool success = false;

                // Each treasure gets up to 20 anchor attempts, each with a newly drawn tile set. A
                // treasure that fails all 20 is dropped, so fewer treasures than pieces can end up
                // on the board.
                for (int cookieTs = 0; cookieTs < 20; ++cookieTs)
                {
                    if (success)
                    {
                        break;
                    }


                    if (ptr >= tmpGrids.Count)
                    {
                        tmpGrids = ArrayUtil.ShuffleList(tmpGrids, random);
                        ptr = 0;
                    }

                    // The tile set is requested with the piece size minus one.
                    CookieCrackerTreasureTileSet tileSet = tsc.GetNextCandyTileSetBySize(random, tsize - 1);

                    CookieCrackerGrid cookieGrid = tmpGrids[ptr++];

                    rots = ArrayUtil.Shuffle(rots, random);
                    // All six rotations are tried in random order at this anchor. A rotation is
                    // accepted when every cell is inside Width by Height and on no existing
                    // treasure.
                    foreach (int rot in rots)
                    {
                        List<Vector2Int> matchLocs = new List<Vector2Int>();
                        foreach (var tpos in tileSet.positions)
                        {
                            Vector2Int rotPos = CookieCrackerUtil.RotateGrid(tpos.x, tpos.y, rot);
                            Vector2Int newPos = CookieCrackerUtil.TranslateGrid(rotPos.x, rotPos.y, cookieGrid.pos.x, cookieGrid.pos.y);
                            matchLocs.Add(newPos);
                        }

                        success = true;
                        foreach (var mloc in matchLocs)
                        {
                            if (mloc.x < 0 || mloc.x >= map.Width || mloc.y < 0 || mloc.y >= map.Height)
                            {
                                success = false;
                                break;
                            }
                            else if (map.IsHasHiddenTreasureOnGrid(mloc.x, mloc.y))
                            {
                                success = false;
                                break;
                            }
                        }

                        if (success)
                        {
                            // TREASURE HERE!
                            int uuid = treasureUUID++;
                            // The rotation is stored as rot times 60 degrees. The tile set's value
                            // serves as a weight that the rescaling below turns into currency.
                            CookieCrackerTreasure treasure = new CookieCrackerTreasure(uuid, matchLocs.ToArray(), rot * 60, tileSet.value, tileSet.id);
                            map.hiddenTreasures.Add(treasure);
                            break;
                        }
                    }
                }
            }
            // Records the count before any treasure is found. The reward text compares the found
            // count against it.
            map.totalStartingTreasures = map.hiddenTreasures.Count;

            // generate Cookie currency like total amount of fest's currency that we will give to player
            int totalValue = FEST_CURRENCY_PER_PLAY_A;
            // Cumulative thresholds give A up to 0.2, B up to 0.75, C up to 0.9 and D above that.
            float r = random.Range(0.0f, 1.0f);
            if (r <= 0.2f)
            {
                totalValue = FEST_CURRENCY_PER_PLAY_A;
            }
            else if (r <= 0.75f)
            {
                totalValue = FEST_CURRENCY_PER_PLAY_B;
            }
            else if (r <= 0.9f)
            {
                totalValue = FEST_CURRENCY_PER_PLAY_C;
            }
            else
            {
                totalValue = FEST_CURRENCY_PER_PLAY_D;
            }

            int total = 0;
            List<float> mults = null;
            r = random.Range(0.0f, 1.0f);
            // About a third of maps get no jitter, a third get a 0.75 and 1.25 pair, and the rest
            // get 0.66, 0.66 and 1.66. The list is padded with 1.0 up to the treasure count and
            // then shuffled. When there are fewer treasures than jitter entries, the leftover
            // entries are not used.
            if (r <= 0.33f)
            {
                mults = new List<float> { };
            }
            else if (r <= 0.66f)
            {
                mults = new List<float> { 0.75f, 1.25f };
            }
            else
            {
                mults = new List<float> { 0.66f, 0.66f, 1.66f };
            }
            while (mults.Count < map.hiddenTreasures.Count)
            {
                mults.Add(1.0f);
            }
            mults = ArrayUtil.ShuffleList(mults, random);
            // Applies each multiplier and sums the jittered weights into total for the rescale
            // below.
            for (int ii = 0; ii < map.hiddenTreasures.Count; ++ii)
            {
                CookieCrackerTreasure tre = map.hiddenTreasures[ii];
                tre.value = MathUtil.RoundToInt(tre.value * mults[ii]);
                total += tre.value;
            }

            // final total distribution, round down
            for (int ii = 0; ii < map.hiddenTreasures.Count; ++ii)
            {
                CookieCrackerTreasure tre = map.hiddenTreasures[ii];
                tre.value = MathUtil.RoundToInt(totalValue * tre.value / total);
            }
        }

        /// <summary>
        /// Number of maps generated so far, kept in the festival data store under a fixed key with
        /// a default of 0.
        /// </summary>
        protected int GetNumTimesMapGenerated(BaseGame game)
        {
            return game.festivalManager.GetDataStoreValue<int>("CookieCracker.MapGenerationTimes", 0);
        }

        /// <summary>
        /// Reads the counter, adds one and writes it back under the same key that
        /// GetNumTimesMapGenerated reads.
        /// </summary>
        protected void IncTimesMapGenerated(BaseGame game)
        {
            int times = game.festivalManager.GetDataStoreValue<int>("CookieCracker.MapGenerationTimes", 0);
            game.festivalManager.SetDataStoreValue("CookieCracker.MapGenerationTimes", times + 1);
        }

        // returns a list of grids that have had their hp modified
        private List<CookieCrackerGrid> Dig(CookieCrackerMap map, Vector2Int digPos, out bool isSuperDig)
        {
            if (map.numDigsLeft <= 0)
            {
                throw new UnityException("[FestivalCookieCrackerController].Dig out of digs!");
            }

            isSuperDig = false;

            List<CookieCrackerGrid> lst = new List<CookieCrackerGrid>();

            // dig center
            CookieCrackerGrid gridCenter = map.GetGrid(digPos.x, digPos.y);
            if (gridCenter != null)
            {
                gridCenter.hp = (short)Mathf.Max(0, gridCenter.hp - 2);
                lst.Add(gridCenter);
            }

            // dig bonus
            List<Vector2Int> bonusDig = new List<Vector2Int>();
            bonusDig.AddRange(map.bonusDigPos);

            // Each dig with a super fork charge adds the super offsets and uses up one charge.
            if (map.superForkUseCount > 0)
            {
                bonusDig.AddRange(map.superBonusDigPos);
                map.superForkUseCount--;
                isSuperDig = true;
            }

            foreach (Vector2Int digBonusRelPos in bonusDig)
            {
                Vector2Int absPos = CookieCrackerUtil.TranslateGrid(digBonusRelPos.x, digBonusRelPos.y, digPos.x, digPos.y);
                CookieCrackerGrid gridBonus = map.GetGrid(absPos.x, absPos.y);
                if (gridBonus != null)
                {
                    gridBonus.hp = (short)Mathf.Max(0, gridBonus.hp - 1);
                    lst.Add(gridBonus);
                }
            }

            // The dig is counted even when every hit cell was off the board.
            map.numDigsLeft = Mathf.Max(0, map.numDigsLeft - 1);
            return lst;
        }

        /// <summary>
        /// A hidden treasure counts as revealed when every one of its on-board cells is at 0 hp.
        /// Only the hidden list is scanned, so treasures already found are not reported again.
        /// </summary>
        private List<CookieCrackerTreasure> GetTreasuresRevealed(CookieCrackerMap map)
        {
            List<CookieCrackerTreasure> treasures = new List<CookieCrackerTreasure>();
            foreach (CookieCrackerTreasure tre in map.hiddenTreasures)
            {
                // find if all hp in tre = 0

                bool unreveal = true;
                foreach (Vector2Int treasurePos in tre.pos)
                {
                    CookieCrackerGrid grid = map.GetGrid(treasurePos.x, treasurePos.y);
                    if (grid != null)
                    {
                        if (grid.hp > 0)
                        {
                            unreveal = false;
                            break;
                        }
                    }
                }
                if (unreveal)
                {
                    treasures.Add(tre);
                }
            }
            return treasures;
        }

        /// <summary>
        /// Moves the treasure with this id from the hidden list to the found list. Nothing happens
        /// if no hidden treasure has the id.
        /// </summary>
        private void RevealTreasure(CookieCrackerMap map, int treasureUUID)
        {
            for (int jj = 0; jj < map.hiddenTreasures.Count; jj++)
            {
                CookieCrackerTreasure tre = map.hiddenTreasures[jj];
                if (tre.treasureUUID == treasureUUID)
                {
                    map.foundTreasures.Add(tre);
                    map.hiddenTreasures.RemoveAt(jj);
                    return;
                }
            }
        }

        private void OnGameDone(GardenLogicContext context, CookieCrackerGameView overlay, Unit unit)
        {
            // The reward flow waits on dialogs and animations, so it runs as a coroutine on the
            // garden view.
            context.view.StartCoroutine(HandleRewardGain(context, overlay, unit));
        }

        private void OpenMiniGameOverlay(GardenLogicContext context, Unit unit)
        {
            SkyAssetPrefab prefab = GetMiniGameViewPrefab();
            OverlaySubView overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            CookieCrackerGameView miniGameView = overlayView.Create<CookieCrackerGameView>(prefab);
            // The overlay is bound to the unit's cookie-cracker state, which holds the map that
            // every later dig changes.
            miniGameView.Initialize(context.game, context.view, unit.unitState as UnitStateFestCookieCracker);
            overlayView.Open(miniGameView);
            miniGameView.viewDigRequested -= (digPos) => OnViewDigRequested(context, miniGameView, unit, digPos);
            miniGameView.viewDigRequested += (digPos) => OnViewDigRequested(context, miniGameView, unit, digPos);
        }

        private void OnViewDigRequested(GardenLogicContext context, CookieCrackerGameView miniGameView, Unit unit, Vector2Int digPos)
        {
            miniGameView.StartCoroutine(HandleViewDigRequested(context, miniGameView, unit, digPos));
        }

        /// <summary>
        /// Steps run in order: dig, tell the view, snapshot the remaining digs and hidden count,
        /// reveal treasures and wait for their animations, then decide the outcome. With no
        /// treasure left the reward flow starts. With no digs left and treasure still hidden, the
        /// continue dialog opens after 0.75 seconds. Otherwise nothing happens until the next dig.
        /// </summary>
        private IEnumerator HandleViewDigRequested(GardenLogicContext context, CookieCrackerGameView miniGameView, Unit unit, Vector2Int digPos)
        {
            UnitStateFestCookieCracker festCookieState = unit.unitState as UnitStateFestCookieCracker;

            // 1. Dig
            bool isSuperDig = false;
            List<CookieCrackerGrid> changedGrid = Dig(festCookieState.map, digPos, out isSuperDig);
            CookieCrackerGameViewExt.OnModelDigDone(context.game, context.view, miniGameView, festCookieState.map, digPos, changedGrid, isSuperDig);

            // state remaining after dig
            int remainDigCount = festCookieState.map.numDigsLeft;
            int hiddenTreasureCount = festCookieState.map.hiddenTreasures.Count;

            // 2. Treasure found?
            var revealedTreasure = GetTreasuresRevealed(festCookieState.map);
            if (revealedTreasure != null && revealedTreasure.Count > 0)
            {
                List<Coroutine> revealCoroutines = ListPool<Coroutine>.Get();
                foreach (var tre in revealedTreasure)
                {
                    // Each treasure moves to the found list before its animation starts, so the
                    // model is already settled while the view plays.
                    RevealTreasure(festCookieState.map, tre.treasureUUID);
                    revealCoroutines.Add(miniGameView.StartCoroutine(CookieCrackerGameViewExt.PlayRevealTreasure(context.game, context.view, miniGameView, festCookieState.map, tre)));
                }
                CookieCrackerGameViewExt.OnModelTreasuresRevealed(context.game, context.view, miniGameView, festCookieState.map);
                // Re-read after the reveals so the finish check sees the treasures just found.
                hiddenTreasureCount = festCookieState.map.hiddenTreasures.Count;
                foreach (var coroutine in revealCoroutines)
                {
                    // Waits for every reveal animation before ending the game or offering a
                    // continue.
                    yield return coroutine;
                }
                ListPool<Coroutine>.Release(revealCoroutines);
            }

            // 3. Finish game?
            if (hiddenTreasureCount == 0)
            {
                OnGameDone(context, miniGameView, unit);
            }
            else if (remainDigCount <= 0 && hiddenTreasureCount > 0) // no dig left & still has treasure hidden = missed
            {
                // game over stuffs
                yield return new WaitForSeconds(0.75f);
                OpenContinueDialog(context, miniGameView, unit);
            }
        }

        /// <summary>
        /// Shows the found and missed treasures with the ad and gem continue offers. Each of the
        /// three buttons routes back into this controller. Cancelling ends the game and pays out
        /// only what was found.
        /// </summary>
        private void OpenContinueDialog(GardenLogicContext context, CookieCrackerGameView miniGameView, Unit unit)
        {
            // Show dialog
            UnitStateFestCookieCracker festCookieState = unit.unitState as UnitStateFestCookieCracker;
            OverlaySubView overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            CookieCrackerMissedTreasuresDialog dialog = overlayView.Create<CookieCrackerMissedTreasuresDialog>(miniGameView.missedTreasuresDialogPrefab);
            dialog.Initialize(context.game, context.view,
                festCookieState.map.foundTreasures,
                festCookieState.map.hiddenTreasures,
                festCookieState.map.numAdsRemain <= 0 ? 0 : watchAdsDigsCount,
                useGemsDigCount,
                LootChest.ChestGems(continueGemsCost));
            dialog.GetComponent<UIUnitInfo>().Initialize(context.Game, context.View, unit.templateId);
            overlayView.Open(dialog);

            dialog.onWatchAdsButtonClick -= () => OnViewWatchAdsToContinueRequested(context, unit, miniGameView, dialog);
            dialog.onWatchAdsButtonClick += () => OnViewWatchAdsToContinueRequested(context, unit, miniGameView, dialog);
            dialog.onUseGemsButtonClick -= () => OnViewUseGemsToContinueRequested(context, unit, miniGameView, dialog);
            dialog.onUseGemsButtonClick += () => OnViewUseGemsToContinueRequested(context, unit, miniGameView, dialog);
            dialog.onCancel -= () => OnGameDone(context, miniGameView, unit);
            dialog.onCancel += () => OnGameDone(context, miniGameView, unit);
        }

        /// <summary>
        /// Throws if the map has no ads left. Only a successful ad uses one up and sets the digs to
        /// watchAdsDigsCount. Any other ad result changes nothing and leaves the dialog as it is.
        /// </summary>
        private void OnViewWatchAdsToContinueRequested(GardenLogicContext context, Unit unit, CookieCrackerGameView overlay, CookieCrackerMissedTreasuresDialog dialog)
        {
            UnitStateFestCookieCracker festCookieState = unit.unitState as UnitStateFestCookieCracker;
            if (festCookieState.map.numAdsRemain <= 0)
            {
                throw new UnityException("[FestivalCookieCrackerController].OnWatchAdsToContinue Cannot watch ads!");
            }

            context.Ai.WatchAd("FestivalContinue_CookieCracker", (status) =>
            {
                switch (status)
                {
                    case AdViewState.Success:
                        // The state is read again inside the callback because the ad finishes
                        // later.
                        UnitStateFestCookieCracker currentState = unit.unitState as UnitStateFestCookieCracker;
                        currentState.map.numAdsRemain -= 1;
                        currentState.map.numDigsLeft = this.watchAdsDigsCount;
                        OnContinue(context, unit, overlay, dialog);
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Throws when the Diamond count is below continueGemsCost. Otherwise the dialog is flagged
        /// as a continue and asked to close, the digs are set to useGemsDigCount and the gems are
        /// consumed.
        /// </summary>
        private void OnViewUseGemsToContinueRequested(GardenLogicContext context, Unit unit, CookieCrackerGameView overlay, CookieCrackerMissedTreasuresDialog dialog)
        {
            if (context.game.GetResourceCount(SpecType.Diamond) < continueGemsCost)
            {
                throw new UnityException("[FestivalCookieCrackerController].OnUseGemsToContinue Not enough gems!");
            }

            // close dialog
            if (dialog != null)
            {
                dialog.IsContinue = true;
                dialog.RequestClose();
            }

            (unit.unitState as UnitStateFestCookieCracker).map.numDigsLeft = this.useGemsDigCount;
            context.Game.ConsumeCost(LootChest.ChestGems(continueGemsCost), AnalyticsSource.FestivalRedMarbleRunGame);
            OnContinue(context, unit, overlay, dialog);
        }

        private void OnContinue(GardenLogicContext context, Unit unit, CookieCrackerGameView overlay, CookieCrackerMissedTreasuresDialog dialog)
        {
            CookieCrackerMissedTreasuresDialogExt.OnContinue(dialog);
            CookieCrackerGameViewExt.OnContinue(context.game, context.view, overlay, unit.unitState as UnitStateFestCookieCracker);
        }

        /// <summary>
        /// Sums the found treasure values into a festival currency chest and picks the text. One or
        /// no treasures gives RewardDesc0, all starting treasures give RewardDesc2 and anything
        /// between gives RewardDesc1. With 4 starting treasures, finding 1 shows RewardDesc0 and
        /// finding 4 shows RewardDesc2. The coroutine then polls dialogState every frame until a
        /// callback sets it.
        /// </summary>
        private IEnumerator HandleRewardGain(GardenLogicContext context, CookieCrackerGameView miniGameView, Unit unit)
        {
            UnitStateFestCookieCracker gameState = unit.unitState as UnitStateFestCookieCracker;
            // generate reward
            int finalTotal = 0;
            foreach (CookieCrackerTreasure treasure in gameState.map.foundTreasures)
            {
                finalTotal += treasure.value;
            }

            LootChest finalReward = LootChest.ChestFest(GetFestivalCurrency(), finalTotal);

            int totalTreasures = gameState.map.totalStartingTreasures;
            int numTreasuresCollected = gameState.map.foundTreasures.Count;
            string rewardDesc = null;
            if (numTreasuresCollected <= 1)
            {
                rewardDesc = ScriptLocalization.Festival_CookieCracker.RewardDesc0;
            }
            else if (numTreasuresCollected >= totalTreasures)
            {
                rewardDesc = ScriptLocalization.Festival_CookieCracker.RewardDesc2;
            }
            else
            {
                rewardDesc = ScriptLocalization.Festival_CookieCracker.RewardDesc1;
            }

            bool isWatchAdSuccess = false;
            int dialogState = 0; // 0=undetermined, -1=collect/cancelled, 1=watch ad, 2=gems

            // This is the per-map multiplier cost chosen at generation, either one ad or
            // GEM_MUL_COST gems.
            LootChest altCost = gameState.map.finalTokenMulCost;
            var dialog = ViewUIUtil.OpenCostConfirmDialog(context.game, context.view, GetRewardConfirmDialogPrefab(), new ViewUIUtil.CostConfirmData()
            {
                desc = rewardDesc,
                costText = ScriptLocalization.Word.Collect,
                altCost = altCost,
                altCostText = (string)new StringParamLoc(ScriptLocalization.Common.MultiplyRewards, ((float)gameState.map.finalTokenMul).ToString("0.0")),
                costAcceptCallback = () =>
                {
                    // Plain collect leaves the reward unmultiplied.
                    dialogState = -1; // collect it
                },
                altCostAcceptCallback = () =>
                {
                    // An ad offer sets state 1 only when the ad succeeds, so a failed ad leaves
                    // the dialog open for another choice. A gem offer sets 2 only when the player
                    // has enough, and the gems are consumed after the dialog closes.
                    if (altCost.specType == SpecType.RewardedVideoAd)
                    {
                        context.Ai.WatchAd("FestivalReward_CookieCracker", (result) =>
                        {
                            isWatchAdSuccess = (result == AdViewState.Success);
                            if (isWatchAdSuccess)
                                dialogState = 1;
                        });
                    }
                    else
                    {
                        if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(context.Game, context.View, altCost, null))
                        {
                            dialogState = 2; // special for gems spent
                        }
                    }
                },
                rejectCallback = () =>
                {
                    // Closing or rejecting counts as collect only if no choice was already
                    // recorded.
                    if (dialogState == 0)
                        dialogState = -1;
                },
                isRejectOnClose = true,
                isStayOpenOnAcceptOrReject = true
            });
            string specialGuestTemplateId = GetFestivalSpecialGuestTemplateId();
            dialog.GetComponent<UIUnitInfo>().Initialize(context.Game, context.View, specialGuestTemplateId);
            dialog.GetComponent<UIChestInfo>().Initialize(context.Game, context.View, finalReward);

            // The dialog stays open on accept or reject, so this loop is what waits for a final
            // choice.
            while (dialogState == 0)
            {
                yield return null;
            }

            dialog?.RequestClose();

            if (dialogState == 2)
            {
                context.Game.ConsumeCost(gameState.map.finalTokenMulCost, AnalyticsSource.FestivalRewardGemsToMulCost);
            }

            // multiply reward
            if (dialogState > 0)
            {
                // Any positive state multiplies the chest. For example, 200 currency with a 1.5
                // multiplier becomes 300.
                finalReward.dropCount = finalReward.dropCount * (new IdleNum(gameState.map.finalTokenMul));
            }

            // show chest opening (collect reward)
            var chestOpeningView = UIChestOpeningViewExt.PlayChestOpening(context.Game, context.View, new LootChest[] { finalReward });
            while (chestOpeningView.IsPlaying)
                yield return null;
            while (chestOpeningView?.IsOpen == true)
                yield return null;

            LootGainSubView lootView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            if (lootView.IsSupportFlyUp(finalReward.specType))
            {
                // Currency types that support it fly up from the centre of the screen.
                Vector2 rewardWorldPos = new Vector2(Screen.width / 2, Screen.height / 2);
                lootView.FlyUpLoot(context.Game, context.View, finalReward, rewardWorldPos, null, null, false);
            }

            // close the mini game (overlay)
            miniGameView.RequestClose();

            // special guest leaves the garden // set state done
            HandleSpecialGuestLeave(context, unit, true);

            // grant reward
            context.Game.GrantLoot(finalReward, AnalyticsSource.FestivalCookieCrackerGame);
        }
    }

}
