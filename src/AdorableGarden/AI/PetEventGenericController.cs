/*
 * Runs the generic pet event's tower mini-game and builds its daily pet food store offers. The
 * special guest unit holds a UnitStatePetTrainerTower whose PetTowerData has one entry per line
 * but no generated boxes yet. Clicking the guest opens a how-to-play dialog, and accepting it
 * opens the tower overlay wired to a TowerEventMediator. Each box click generates and reveals the
 * current line. The reveal event then either advances the line or opens the bomb dialog, and
 * exiting or finishing shows the exit dialog, which can grant the loot and log analytics. Every
 * mediator handler captures and mutates the same PetTowerData instance that the unit state holds.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using System.Collections.Generic;
using Miraren.SkyStore;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.EventsData;
using System.Collections;
using Miraren.Analytics;
using System.Linq;
using DG.Tweening;
using Miraren.Numeric;
using System;
using Miraren.View;
using I2.Loc;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Specialises PetEventController for PetEventType.GENERIC; all tower rules come from the
    /// constants and fancyLineIds below.
    /// </summary>
    public class PetEventGenericController : PetEventController
    {
        /// <summary>
        /// IsAdsAvaliable compares the tower's AdsWatched against this, so each tower run allows
        /// one ad-based bomb defuse.
        /// </summary>
        public const int ADS_MAX_AMOUNT = 1;
        /// <summary>
        /// Shown in the bomb dialog and charged as a gems chest when the player defuses with gems.
        /// </summary>
        public const int GEMS_BOMB_DEFUSE_PRICE = 15;
        public const string BUNDLE_NAME = "event/pet/shared/prefabs";

        /// <summary>
        /// Scales every box's food amount before rounding up with CeilToInt in GenerateLineData.
        /// </summary>
        public const float TOWER_LOOT_MAGNITUDE = 0.65f;
        public const int TOWER_LINES_AMOUNT = 20;
        public const int TOWER_PICKS_PER_LINE = 4;
        public const int TOWER_BOMBS_PER_LINE = 1;
        public const int TOWER_BIG_REWARDS_PER_LINE = 2;
        public const int TOWER_BOMBS_FREE_LINES_AMOUNT = 2;

        /// <summary>
        /// Lines listed here get no lootless box, use TOWER_PICKS_PER_LINE as the loot multiplier
        /// and show big icons on every box. Each listed id below a line also raises that line's
        /// loot. The view receives a copy of this list.
        /// </summary>
        protected List<int> fancyLineIds = new List<int> { 0, 4, 9, 14, 19 };

        public PetEventGenericController() : base(Template.PetEventType.GENERIC)
        {
        }

        /// <summary>
        /// The tower data starts with only the line count; box contents are generated one line at a
        /// time when the player clicks.
        /// </summary>
        public override UnitStatePetTrainer GenerateSpecialGuestState(GardenLogicContext context)
        {
            return new UnitStatePetTrainerTower(GenerateGridData(context.Game));
        }

        public override string GetSpecialGuestTemplateId()
        {
            return "PetTrainerTowerUnitTemplate";
        }

        /// <summary>
        /// Opens the how-to-play dialog for the unit's template. Accept sets the unit state's
        /// status to 1 and reject sets it to 0, but only when the state is a
        /// UnitStateFestConfirmDialog; otherwise the callback just logs an error.
        /// </summary>
        public override void OnSpecialGuestClicked(GardenLogicContext context, Unit unit)
        {
            SkyAssetPrefab dialogPrefab = UITowerGameUtils.LoadPrefab("HowToPlayTowerDialog");
            ViewUIUtil.DialogConfirmData dialogData = new ViewUIUtil.DialogConfirmData()
            {
                acceptCallback = () =>
                {
                    if (unit.unitState is UnitStateFestConfirmDialog unitState)
                    {
                        unitState.status = 1;
                    }
                    else
                    {
                        SkyDebug.LogError("PetEventGenericController].OnSpecialGuestClick Not UnitStateFestConfirmDialog");
                    }
                },
                rejectCallback = () =>
                {
                    if (unit.unitState is UnitStateFestConfirmDialog unitState)
                    {
                        unitState.status = 0;
                    }
                    else
                    {
                        SkyDebug.LogError("PetEventGenericController].OnSpecialGuestClick Not UnitStateFestConfirmDialog");
                    }
                }
            };

            GameObject dialog = ViewUIUtil.OpenConfirmDialog(context.Game, context.View, dialogPrefab, dialogData).gameObject;
            dialog.GetComponent<UIUnitInfo>().Initialize(context.Game, context.View, unit.templateId);
        }

        /// <summary>
        /// Opens the tower only on accept and only for a pet trainer state; OpenTowerMiniGame then
        /// narrows it further to the tower subtype.
        /// </summary>
        public override void OnSpecialGuestConfirmed(GardenLogicContext context, Unit unit, bool isAccept)
        {
            if (isAccept && unit.unitState is UnitStatePetTrainer unitState)
            {
                OpenTowerMiniGame(context, unit.unitState);
            }
        }

        public UITowerGameView OpenTowerMiniGame(GardenLogicContext context, UnitState unitState)
        {
            // Any state other than the tower subtype yields null and leaves the status untouched.
            UnitStatePetTrainerTower state = unitState as UnitStatePetTrainerTower;
            if (state == null) {
                return null;
            };

            // Status 2 is written before the active-event check, so it is set even when no event
            // is active and no view opens.
            state.status = 2;
            if (PetEventDef.GetActive() == null)
            {
                return null;
            }

            // The mediator must be built before the view, because the view receives it and
            // publishes its box, ad, exit and reveal events through it.
            EventMediator mediator = InitEventMediator(context, state);
            UITowerGameView view = UITowerGameUtils.OpenTowerOverlay<UITowerGameView>(nameof(UITowerGameView));
            // Grid size is columns by rows: 4 boxes across, 20 lines up.
            view.Initialize(context.Game, context.View, mediator, new Vector2Int(TOWER_PICKS_PER_LINE, TOWER_LINES_AMOUNT), fancyLineIds.ToList());
            return view;
        }

        /// <summary>
        /// Each subscription closes over the same towerData and mediator, so progress is written
        /// straight into the unit state's data and persists there between events.
        /// </summary>
        private EventMediator InitEventMediator(GardenLogicContext context, UnitStatePetTrainerTower unitState)
        {
            PetTowerData towerData = unitState.towerData;
            TowerEventMediator mediator = TowerEventMediator.Instantiate();
            // Box clicks are routed to OnViewExitBtnClickEvent, which generates and reveals the
            // clicked line.
            mediator.Subscribe<ViewEventBoxClickedData>((ViewEventBoxClickedData eventData) =>
            {
                OnViewExitBtnClickEvent(context.Game, context.View, eventData, towerData, mediator);
            });
            // The only place AdsWatched grows; the ad callback in ShowBombConfirmation publishes
            // this event after a completed ad.
            mediator.Subscribe<ViewEventAdsWatchedData>((ViewEventAdsWatchedData eventData) =>
            {
                towerData.AdsWatched++;
            });
            mediator.Subscribe<ViewEventExitBtnClickedData>((ViewEventExitBtnClickedData eventData) =>
            {
                ShowExitConfirmation(context.Game, context.View, towerData, mediator);
            });
            mediator.Subscribe<ViewEventLineRevealedData>((ViewEventLineRevealedData eventData) =>
            {
                OnViewLineRevealedEvent(context, eventData, towerData, mediator);
            });
            return mediator;
        }

        /// <summary>
        /// Does nothing when there is no tower data or the loot list is null. Otherwise it asks the
        /// view to close, starts the loot coroutine on the game view and logs one analytics event.
        /// </summary>
        public void FinishMiniGame(BaseGame game, BaseGameView gameView, PetTowerData towerData, EventMediator mediator)
        {
            if (towerData is null || towerData.Loot == null)
            {
                return;
            }

            mediator.Publish(EventDataPool.instance.GetControllerEventRequestTowerCloseData());
            gameView.StartCoroutine(HandleMiniGameLoot(game, gameView, towerData.Loot));

            // IsWin holds once CurrentLine has reached LinesCount. For example, stopping after 7
            // of 20 lines logs IsWin false and FloorsCleared 7.
            List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("IsWin", towerData.CurrentLine >= towerData.LinesCount),
                new KeyValuePair<string, object>("FloorsCleared", towerData.CurrentLine)
            };
            if (towerData.Loot.Count > 0)
            {
                args.AddRange(towerData.Loot
                                .Select(loot => new KeyValuePair<string, object>(loot.specType.ToString(), loot.dropCount.ToString()))
                            );
            }
            else
            {
                // With no loot collected, a PetFood entry of 0 is logged so the event still
                // carries a loot field.
                args.Add(new KeyValuePair<string, object>(SpecType.PetFood.ToString(), 0));
            }
            SkyAnalyticsSubManager.LogCustomEvent("PetTowerResults", args.ToArray());
        }

        /// <summary>
        /// Grants loot only after the chest-opening presentation: it waits first until playing
        /// stops and then until the view is closed.
        /// </summary>
        protected IEnumerator HandleMiniGameLoot(BaseGame game, BaseGameView gameView, List<LootChest> loot)
        {
            if (loot == null || loot.Count == 0)
            {
                yield break;
            }

            LootChest[] lootArray = loot.ToArray();

            // The whole collected list is shown in one chest-opening sequence, passed as an array
            // copy.
            UIChestOpeningView chestOpeningView = UIChestOpeningViewExt.PlayChestOpening(game, gameView, lootArray, null, null, false, true);
            while (chestOpeningView.IsPlaying)
            {
                yield return null;
            }
            while (chestOpeningView.IsOpen)
            {
                yield return null;
            }

            // GrantLoot is called through this cast, so it relies on the game being a GardenGame.
            GardenGame gardenGame = game as GardenGame;
            LootGainSubView lootFlyUpView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            foreach (LootChest lootChest in lootArray)
            {
                if (lootFlyUpView.IsSupportFlyUp(lootChest.specType))
                {
                    // Loot types that support the fly-up effect start it from the screen centre;
                    // every chest is granted whether or not it flies up.
                    Vector2 pos = new Vector2(Screen.width / 2, Screen.height / 2);
                    lootFlyUpView.FlyUpLoot(game, gameView, lootChest, pos);
                }

                gardenGame.GrantLoot(lootChest, AnalyticsSource.MINI_GAME_PET_TOWER);
            }
        }

        /// <summary>
        /// Builds one offer set with three pet food offers of 20, 150 and 500 food. The set's type
        /// depends on whether the current pet event is active.
        /// </summary>
        public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            SkyStoreTemplate storeTemplate = SkyStoreTemplate.GetTemplate();
            PetEventDef petTrainerEvent = PetEventDef.GetById(gLogicContext.Game.petEventManager.eventId);
            // The free, ad-paid offer gives as much food as the tower has lines, 20.
            int petFoodFreeAmount = TOWER_LINES_AMOUNT;
            int petFoodAmount = 150;
            int petFoodGemsAmount = 500;
            var dailyPetShopOffers = new SkySpecialOffer[] {
                SkySpecialOffer.Create_v1(
                    "DailyPetFoodAds",
                    new StringParamLoc(ScriptLocalization.Pet_Event.PetFoodCount, petFoodFreeAmount),
                    1f,
                    5,
                    LootChest.ChestWatchAd(1),
                    new SkyAssetSprite(Miraren.AssetLoadType.BUNDLE, "event/pet/shared/textures.hd", "Icon_PetFood_LargeSingle"),
                    new LootChest[] { LootChest.ChestPetFood(petFoodFreeAmount) }
                ),
                SkySpecialOffer.Create_v1(
                    "DailyPetFoodGems",
                    new StringParamLoc(ScriptLocalization.Pet_Event.PetFoodCount, petFoodAmount),
                    2f,
                    3,
                    LootChest.ChestGems(80),
                    new SkyAssetSprite(Miraren.AssetLoadType.BUNDLE, "event/pet/shared/textures.hd", "Icon_PetFood_LargeDouble"),
                    new LootChest[] { LootChest.ChestPetFood(petFoodAmount) }
                ),
                SkySpecialOffer.Create_v1(
                    "DailyPetFood5",
                    new StringParamLoc(ScriptLocalization.Pet_Event.PetFoodCount, petFoodGemsAmount),
                    5f,
                    2,
                    SkyStoreTemplate.GetTemplate().petDaily.ToLootChest(),
                    new SkyAssetSprite(Miraren.AssetLoadType.BUNDLE, "event/pet/shared/textures.hd", "Icon_PetFood_Large"),
                    new LootChest[] { LootChest.ChestPetFood(petFoodGemsAmount) }
                )
            };

            var dailyPetShopOfferSets = new SkySpecialOfferSetBase[1];
            // Without an active event the plain base set is used; with one, the offers get a
            // window from the start of the day to the game's next daily purchase reset.
            if (petTrainerEvent == null || !petTrainerEvent.IsActive())
            {
                dailyPetShopOfferSets[0] = new SkySpecialOfferSetBase("DailyPets", "Daily Pet Food", dailyPetShopOffers, null, 1);
            }
            else
            {
                dailyPetShopOfferSets[0] = new SkySpecialOfferSet(
                    "DailyPets",
                    "Daily Pet Food",
                    Miraren.ServerTimeSubManager.startOfDayInLA,
                    DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()),
                    dailyPetShopOffers
                );
            }

            // Copies today's purchase count onto each offer by id, defaulting to 0 when the store
            // has no entry yet.
            foreach (var offer in dailyPetShopOfferSets[0].offers)
            {
                var boughtCount = 0;
                if (gLogicContext.Game.storeManager.dailyPurchaseCount.ContainsKey(offer.id))
                {
                    boughtCount = gLogicContext.Game.storeManager.dailyPurchaseCount[offer.id];
                }
                offer.boughtCount = boughtCount;
            }

            return dailyPetShopOfferSets;
        }

        #region Mini-game specific

        /// <summary>
        /// The game argument is unused; only the line count is fixed here.
        /// </summary>
        public PetTowerData GenerateGridData(BaseGame game)
        {
            return new PetTowerData(TOWER_LINES_AMOUNT);
        }

        /// <summary>
        /// Builds a normal line, then swaps the box at the picked position with the first box that
        /// is not a bomb, so that position is safe.
        /// </summary>
        public PetTowerGridLineData GenerateLineDataWithSuccess(BaseGame game, int lineId, int pickedBoxPos)
        {
            PetTowerGridLineData lineData = GenerateLineData(game, lineId);

            // Coord.x equals the list index here, because GenerateLineData assigns coordinates by
            // index. A line holds at most one lootless box out of four, so a non-bomb box is
            // expected to exist.
            var firstEmptySpot = lineData.Boxes.First(box => !box.IsBomb).Coord.x;
            var swappedBox = lineData.Boxes[pickedBoxPos];
            // A plain swap; if the picked box is already the first safe one, nothing changes.
            lineData.Boxes[pickedBoxPos] = lineData.Boxes[firstEmptySpot];
            lineData.Boxes[firstEmptySpot] = swappedBox;

            // Coordinates are rewritten after the swap so each box's x again matches its index.
            for (int i = 0; i < lineData.Boxes.Count; i++)
            {
                lineData.Boxes[i].Coord = new Vector2Int(i, lineId);
            }

            return lineData;
        }
        /// <summary>
        /// Generates even spots and distributes it between each box.
        /// Little each line rewards are calculated based on the lineId.
        /// </summary>
        /// <param name="lineId"> Corresponding line id. Used to calcuate total spot amount. </param>
        public PetTowerGridLineData GenerateLineData(BaseGame game, int lineId)
        {
            PetTowerGridLineData data = new PetTowerGridLineData();

            // Counts fancy lines strictly below this one; each such line adds one step to the loot
            // multiplier.
            bool isFancyLine = fancyLineIds.Contains(lineId);
            int lowerFancyLinesAmount = fancyLineIds.Count(line => line < lineId);
            int boxesLeft = TOWER_PICKS_PER_LINE;
            // Fancy lines multiply by 4, other lines by 2.
            int baseBoxMultiplier = isFancyLine ? TOWER_PICKS_PER_LINE : TOWER_BIG_REWARDS_PER_LINE;

            if (!isFancyLine)
            {
                // Fancy lines and the first two lines get no lootless box. Other lines get
                // TOWER_BOMBS_PER_LINE of them, capped by the boxes left.
                if (lineId >= TOWER_BOMBS_FREE_LINES_AMOUNT) // Skip for first x lines
                {
                    int emptyPicks = Math.Min(boxesLeft, TOWER_BOMBS_PER_LINE);
                    for (int ei = 0; ei < emptyPicks; ei++)
                    {
                        AddBox(new PetTowerGridItemData() { Loot = null }, data, ref boxesLeft);
                    }
                }
            }

            int boxLoot = baseBoxMultiplier * (lowerFancyLinesAmount + 1);
            // The first line triples its base before scaling.
            if(lineId == 0)
            {
                boxLoot *= 3;
            }
            // CeilToInt keeps any positive base at a minimum of 1 food.
            boxLoot = Mathf.CeilToInt(TOWER_LOOT_MAGNITUDE * boxLoot);

            // Big boxes hold double the base loot and always show the big icon.
            int bigBoxFilled = Math.Min(boxesLeft, TOWER_BIG_REWARDS_PER_LINE);
            for (int bi = 0; bi < bigBoxFilled; bi++)
            {
                AddBox(new PetTowerGridItemData() { Loot = UITowerGameUtils.GetFoodLootChest(boxLoot * 2), IsFancy = isFancyLine, HasBigIcon = true }, data, ref boxesLeft);
            }

            // Fill the rest boxes like this, since we need to randomly ruffle boxes anyways in the very end
            int additionalBoxes = boxesLeft;
            // The remaining boxes are counted before the loop because AddBox decrements boxesLeft
            // while it runs.
            for (int i = 0; i < additionalBoxes; i++)
            {
                AddBox(new PetTowerGridItemData() { Loot = UITowerGameUtils.GetFoodLootChest(boxLoot), IsFancy = isFancyLine, HasBigIcon = isFancyLine }, data, ref boxesLeft);
            }

            // The shuffle draws from game.rng, so each call advances the game's random state. The
            // coordinates are set afterwards so index, x and line id agree.
            data.Boxes.ShuffleList(game.rng);
            for (int i = 0; i < data.Boxes.Count; i++)
            {
                data.Boxes[i].Coord = new Vector2Int(i, lineId);
            }
            return data;
        }

        /// <summary>
        /// Keeps the list size and the remaining-box counter in step; callers stop once the counter
        /// they captured is used up.
        /// </summary>
        private void AddBox(PetTowerGridItemData box, PetTowerGridLineData line, ref int boxesLeft)
        {
            line.Boxes.Add(box);
            boxesLeft--;
        }

        /// <summary>
        /// Handles a box click on the current line only. Clicks on other lines show an
        /// inactive-line message, and a line that is already revealed ignores further clicks.
        /// </summary>
        public void OnViewExitBtnClickEvent(BaseGame game, BaseGameView gameView, ViewEventBoxClickedData data, PetTowerData towerData, EventMediator mediator)
        {
            if (data.Coord.y != towerData.CurrentLine)
            {
                MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(ScriptLocalization.Pet_Tower.InactiveLineClicked);
                return;
            }

            int line = towerData.CurrentLine;
            PetTowerGridLineData lineData = towerData.Lines[line];

            if (lineData != null && lineData.IsRevealed)
            {
                return;
            }

            // The line is generated only at click time, so the picked position can be forced safe
            // after a defused bomb.
            lineData = GenerateNextLineData(game, data.Coord.x, towerData);
            PetTowerGridItemData boxData = lineData.Boxes[data.Coord.x];

            // The picked box's loot is added right away, even before the reveal is processed; a
            // lootless box adds null.
            towerData.Lines[line] = lineData;
            towerData.AddLoot(boxData.Loot);

            foreach (var box in lineData.Boxes)
            {
                box.State = box == boxData ? PetTowerGridItemData.States.PICKED : PetTowerGridItemData.States.NEUTRAL;
            }
            // The view receives a clone, so it cannot change the stored line.
            mediator.Publish(EventDataPool.instance.GetModelEventLineRevealedData(boxData.Coord, towerData.Lines[line].Clone()));
        }

        /// <summary>
        /// Requires both conditions: the line counter has passed the last line and that last line
        /// is revealed.
        /// </summary>
        private bool IsGameFinished(PetTowerData towerData)
        {
            return towerData.CurrentLine >= towerData.LinesCount && towerData.Lines.Last().IsRevealed;
        }

        /// <summary>
        /// Generates the current line. If the previous pick was a bomb, the picked box is guaranteed to be safe.
        /// </summary>
        public PetTowerGridLineData GenerateNextLineData(BaseGame game, int pick, PetTowerData towerData)
        {
            var prevIndex = towerData.CurrentLine - 1;
            if (prevIndex > 0)
            {
                var lastPick = towerData.Lines[prevIndex].Boxes.FirstOrDefault(box => box.State == PetTowerGridItemData.States.PICKED);
                // A bomb picked on the previous line means the player defused it, so the new line
                // is built to keep this pick safe.
                if (lastPick != null && lastPick.IsBomb)
                {
                    return GenerateLineDataWithSuccess(game, towerData.CurrentLine, pick);
                }
            }
            return GenerateLineData(game, towerData.CurrentLine);
        }

        private List<LootChest> GetPotentialLoot(BaseGame game, PetTowerData towerData)
        {
            var revealedLines = new List<PetTowerGridLineData>();
            // Starts at CurrentLine, so lines already passed are excluded.
            for (int i = towerData.CurrentLine; i < TOWER_LINES_AMOUNT; i++)
            {
                revealedLines.Add(GenerateLineData(game, i));
            }

            // Bomb boxes have null loot and are skipped by the null check.
            return revealedLines.SelectMany(line =>
                        line.Boxes.Where(item => item?.Loot != null) // get items with assigned lootChests
                                  .GroupBy(item => item.Loot.specType) // separate them by type
                                  .ToDictionary(g => g.Key, g => (int)(g.Sum(x => (double)x.Loot.dropCount) / TOWER_PICKS_PER_LINE)) // get sum of drops for each lootType in line
                    )
                    .GroupBy(lootPair => lootPair.Key)
                    .Select(group => new LootChest(
                        group.Key,
                        new IdleNum(group.Sum(item => item.Value)))
                    )
                    .ToList();
        }
        #endregion

        #region UI Specific
        /// <summary>
        /// True until one ad has been watched in this tower run.
        /// </summary>
        private bool IsAdsAvaliable(PetTowerData towerData)
        {
            return towerData.AdsWatched < ADS_MAX_AMOUNT;
        }

        /// <summary>
        /// Reads the picked box from the stored model rather than the view's copy. A bomb opens the
        /// defuse dialog; any other box advances the line.
        /// </summary>
        public void OnViewLineRevealedEvent(GardenLogicContext context, ViewEventLineRevealedData eventData, PetTowerData towerData, EventMediator mediator)
        {
            if (towerData.Lines[eventData.PickedCoord.y].Boxes[eventData.PickedCoord.x].IsBomb)
            {
                ShowBombConfirmation(context, towerData, mediator);
            }
            else
            {
                (context.View as MonoBehaviour).StartCoroutine(IncrementCurrentLineAndNotifyView(context.Game, context.View, towerData, mediator));
            }
        }

        /// <summary>
        /// Advances the tower one line, then either ends the game or tells the view about the new
        /// line.
        /// </summary>
        private IEnumerator IncrementCurrentLineAndNotifyView(BaseGame game, BaseGameView gameView, PetTowerData towerData, EventMediator mediator)
        {
            towerData.CurrentLine++;
            // On finishing, waits 1.2 seconds and then shows the exit dialog instead of publishing
            // a line update.
            if (IsGameFinished(towerData))
            {
                yield return new WaitForSeconds(1.2f);
                ShowExitConfirmation(game, gameView, towerData, mediator);
            }
            else
            {
                mediator.Publish(EventDataPool.instance.GetModelEventCurrentLineUpdatedData(towerData.CurrentLine));
            }
        }

        /// <summary>
        /// Offers three outcomes for a picked bomb: pay gems, watch an ad, or leave the tower. The
        /// dialog receives a clone of the tower data, while the callbacks act on the live data.
        /// </summary>
        public void ShowBombConfirmation(GardenLogicContext context, PetTowerData towerData, EventMediator mediator)
        {
            GardenGame game = context.Game;
            GardenGameView gameView = context.View;
            GardenGameAI ai = context.Ai;
            UITowerBombDialog dialog = UITowerGameUtils.OpenTowerOverlay<UITowerBombDialog>(nameof(UITowerBombDialog));
            // Each callback's return value is handed to the dialog.
            dialog.Initialize(context.Game, context.View, towerData.Clone(), mediator, IsAdsAvaliable(towerData), GEMS_BOMB_DEFUSE_PRICE,
                clickGemsCallback: () =>
                {
                    var chest = LootChest.ChestGems(GEMS_BOMB_DEFUSE_PRICE);
                    // If the player lacks gems, the store may open and the callback returns false
                    // without charging or advancing.
                    if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, chest))
                    {
                        game.ConsumeCost(chest, AnalyticsSource.MINI_GAME_PET_TOWER_DEFUSE);
                        (gameView as MonoBehaviour).StartCoroutine(IncrementCurrentLineAndNotifyView(game, gameView, towerData, mediator));
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                },
                clickAdCallback: () =>
                {
                    // Advances only when the ad state is COMPLETED; other results leave the tower
                    // on the bomb line.
                    ai.WatchAd("PetTowerDefuse", (state) =>
                    {
                        if (state == AdViewState.COMPLETED)
                        {
                            // This event raises AdsWatched through the mediator subscription,
                            // which uses up the single ad defuse.
                            mediator.Publish(EventDataPool.instance.GetViewEventAdsWatchedData());
                            (gameView as MonoBehaviour).StartCoroutine(IncrementCurrentLineAndNotifyView(game, gameView, towerData, mediator));

                            UITowerBombDialog openedDialog = MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UITowerBombDialog>();
                            if (openedDialog != null)
                            {
                                openedDialog.RequestClose();
                            }
                        }
                    });
                    // The dialog is closed from inside the ad result instead, once the ad
                    // completes.
                    return false; // returns false so buttons remain disabled till ad is finished
                },
                joinButtonCallback: () =>
                {
                    // Only requests the tower to close; this path does not call FinishMiniGame.
                    mediator.Publish(EventDataPool.instance.GetControllerEventRequestTowerCloseData());
                    return true;
                }
            );
        }

        /// <summary>
        /// Shows the exit dialog with the loot still reachable from the current line, on a clone of
        /// the tower data.
        /// </summary>
        public void ShowExitConfirmation(BaseGame game, BaseGameView gameView, PetTowerData towerData, EventMediator mediator)
        {
            UITowerExitDialog dialog = UITowerGameUtils.OpenTowerOverlay<UITowerExitDialog>(nameof(UITowerExitDialog));
            dialog.Initialize(game, gameView, towerData.Clone(), GetPotentialLoot(game, towerData));

            // Clearing the handler first keeps exactly one result handler, even if the dialog
            // object already had one attached.
            dialog.OnClaimConfirmationResult = null;
            dialog.OnClaimConfirmationResult += (bool isClaimed) =>
            {
                // Finishes and grants loot when the player claims, or when the game is already
                // finished even if they declined.
                if (isClaimed || IsGameFinished(towerData))
                {
                    FinishMiniGame(game, gameView, towerData, mediator);
                }
            };
        }
        #endregion
    }
}
