/*
 * Drives the garden's live events (festivals, the special guest and its cookie-cracker game,
 * races, the merge event, pets and the pet tower) through scripted frames and simulated taps, then
 * asserts on model state, view widgets and captured log text. Most facts run inside
 * StartTests.Run, which returns the run's log output; those facts then check that the output has
 * no "Exception". Each scenario builds a MetaManager and a GardenGameManager on fresh GameObjects,
 * sets the clock to put a chosen event in its window, and advances with EngineLoop.RunFrame until
 * the expected overlay or unit appears. Static test hooks such as Application.platform,
 * StoreController.testApprovePurchase and ClientConfig.config.abTestOverride are set inside try
 * blocks and reset in finally, so later facts see their default values.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.View;
using UnityEngine.StandIn;
using Miraren.Util.Config;
using UnityEngine;
using Xunit;

namespace LogicProject.Tests
{
    /// <summary>
    /// Many facts poll in bounded loops: they run frames until a unit, state or overlay appears, or
    /// until a frame cap is reached. If the cap is reached, the next line dereferences null or an
    /// assertion fails, so the test fails rather than hanging.
    /// </summary>
    public class GardenEventsTests
    {
        /// <summary>
        /// Builds a bare garden on the fixed test day, with no guides completed and no event
        /// forced. One 1/30 s frame lets the managers run their first update before the context is
        /// returned.
        /// </summary>
        static GardenLogicContext StartGarden()
        {
            // The test day is also the clock under which FestivalDefActiveIsTheOneRunningNow
            // asserts that no festival is active, so festival-only behaviour falls back to its
            // no-festival path here.
            StartTests.SetGardenTestDay();
            // MetaManager is added before the garden manager, the same order every starter in this
            // class uses.
            new GameObject("MetaManager").AddComponent<MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            // A single 1/30 s frame is enough to return a usable context; the scenario facts that
            // need events to start run ten 0.1 s frames instead.
            EngineLoop.RunFrame(1f / 30f);
            return manager.context;
        }

        [Fact]
        public void AG_58_FestivalFromTheTickShowsHudAndScreenSellsItsAdOfferBearAccruesAndDropPaysFifteenPerCoin()
        {
            // The output string is the run's captured log, checked once the run ends.
            string output = StartTests.Run(() =>
            {
                // The clock is set to a day in the pride festival's window;
                // FestivalDefActiveIsTheOneRunningNow checks the same window on its own.
                StartTests.SetClock(2027, 6, 2);
                new GameObject("MetaManager").AddComponent<MetaManager>();
                GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
                GardenLogicContext context = manager.context;
                // Every guide is marked completed, so no tutorial overlay sits in front of the
                // festival screen and blocks the taps below.
                context.Game.guideManager.completedGuideIds.AddRange(GuideAISubController.controllers.ConvertAll(guide => guide.GetGuideId()));
                // Milestone 4 is the player progress under which the festival is expected to start
                // on this clock.
                context.Game.SetPlayerStat(PlayerStat.Milestone, 4);
                // Ten 0.1 s frames, one simulated second, let the festival manager pick up the
                // active festival.
                for (int frame = 0; frame < 10; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.Equal("FestPride_2027", context.Game.festivalManager.eventId);
                // The HUD's festival button must report the same festival id as the model, showing
                // that the view reads the running event.
                FestivalHudButton festivalButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<FestivalHudButtons>().FestivalButton;
                Assert.Equal("FestPride_2027", festivalButton.FestivalId);
                festivalButton.button.onClick.Invoke();
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                UIFestivalEventView screen = overlays.GetOpenedOverlay<UIFestivalEventView>();
                Assert.Equal("FestPride_2027", screen.FestivalId);
                // The decor selection's complete button starts hidden when the screen opens.
                Assert.False(screen.decorSelectView.completeButton.gameObject.activeSelf);
                // The screen shows the day's offers: the ad offer's tap and accept play the ad, which grants its coins.
                List<StoreItemCell> cells = screen.offerPool.GetActiveObjects<StoreItemCell>();
                // The offers come in a fixed order: ads first, then gems, then the five pack.
                // Index 0 below is therefore the ad offer.
                Assert.Equal(new[] { "DailyFestivalAds", "DailyFestivalGems", "DailyFestival5" }, cells.Select(cell => cell.Offer.id));
                // The purchase tap opens a StoreBuyConfirmDialog. Its buyButton is invoked as a
                // delegate, not through onClick.Invoke.
                cells[0].purchaseButton.onClick.Invoke();
                overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                // One frame lets the ad's grant land before the currency is read.
                EngineLoop.RunFrame(0.1f);
                // 100 festival coins are expected from one ad offer, assuming the player started
                // with none of the festival currency.
                Assert.Equal(100.0, (double)context.Game.GetResourceCount(SpecType.FestPride));
                // The cell is fetched again from the pool because the list can be rebuilt after a
                // purchase; its offer records one purchase.
                Assert.Equal(1, screen.offerPool.GetActiveObjects<StoreItemCell>()[0].Offer.boughtCount);
                screen.CloseButton.onClick.Invoke();
                Assert.False(screen.IsOpen);
                FestivalController controller = FestivalController.GetCurFestivalController(context.Game);
                // Once the festival runs, the resources bar carries a view for the festival's
                // currency.
                Assert.NotNull(context.View.GetSubView<ResourcesSubView>().GetResourceView(controller.GetFestivalCurrency()));
                // The bear's cooldown start is moved 150 s into the past so that the refresh sees
                // elapsed time.
                long bearStart = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - 150;
                context.Game.festivalManager.bearCurrency.cdStartAt = bearStart;
                controller.RefreshBearCurrency(manager.houseContext);
                // The asserts fit one unit per 60 s: 150 s gives two whole intervals (cachedValue
                // 2), and the start moves forward by 2 × 60 = 120 s, keeping the leftover 30 s
                // toward the next unit.
                Assert.Equal(2.0, (double)context.Game.festivalManager.bearCurrency.cachedValue);
                Assert.Equal(bearStart + 120, context.Game.festivalManager.bearCurrency.cdStartAt);
                List<ModelEventItemBoxMultiDropData> drops = new List<ModelEventItemBoxMultiDropData>();
                // Every multi-drop event raised during the bear drop is collected, so Single()
                // below fails if the drop raises none or more than one.
                context.Game.ModelEventItemBoxMultiDrop += drops.Add;

                // The bear drop is raised on the model directly, with pooled event data, bypassing
                // any tap.
                context.Game.ModelEventFestBearDropCurrency(EventDataPool.instance.GetModelEventFestBearDropCurrencyData());

                List<long> coins = drops.Single().itemInstanceIds;
                // The number of coin items dropped must fall within the controller's BEAR_MIN_DROP
                // and BEAR_MAX_DROP bounds.
                Assert.InRange(coins.Count, FestivalController.BEAR_MIN_DROP, FestivalController.BEAR_MAX_DROP);
                // The first dropped item is looked up on the lounge floor, and its chest holds the
                // reward.
                LootChest reward = context.Game.floorManager.GetFloor("LoungeFloorDef").itemsManager.Get(coins[0]).chest;
                Assert.Equal(controller.GetFestivalCurrency(), reward.specType);
                // The chest pays 15 per coin dropped, counting every coin in the drop. For
                // example, 4 coins give a dropCount of 60.
                Assert.Equal(15.0 * coins.Count, (double)reward.dropCount);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_59_SpecialGuestChargesEveryThreeHoursAndActionEndsWithoutFestival()
        {
            // This first run has no festival active (the bare test day), and its output is not
            // checked.
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                // The charge cooldown is set to have started 7 hours ago, with no charges held.
                long start = now - 7 * 3600;
                context.Game.festivalManager.specialGuest.charges = 0;
                context.Game.festivalManager.specialGuest.chargeCDStartAt = start;
                FestivalController.GetFestivalController(FestivalType.Easter).RefreshSpecialGuestCharges(context.Game);
                // One charge per 3 hours: 7 h elapsed yields 2 charges, and the start advances by
                // the 6 h consumed, so the remaining 1 h still counts toward the next charge.
                Assert.Equal(2, context.Game.festivalManager.specialGuest.charges);
                Assert.Equal(start + 6 * 3600, context.Game.festivalManager.specialGuest.chargeCDStartAt);

                // A FestGuest is created on the first floor and left waiting for a click, the
                // state the mini-game action normally expects.
                Unit unit = context.Game.floorManager.floors.Values.First().unitsManager.Create("FestGuest");
                unit.SetUnitState(new UnitStateFestWaitForClick(90f));
                AIActionFestMiniGame action = new AIActionFestMiniGame(unit.instanceId);
                // With no festival active, one update completes the action at once. It clears the
                // unit's state and reports status -1 rather than starting a game.
                action.OnUpdate(context, 1f, unit);
                Assert.True(action.isCompleted);
                Assert.Null(unit.unitState);
                Assert.Equal(-1, action.status);
            });

            // In the pride festival, the guest the investor's turn brings shows its HUD shortcut, whose tap asks to start its game.
            string output = StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 6, 2);
                // StartGardenAfterGuides returns a garden with guides finished, and the pride
                // festival runs on this clock.
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                context.Game.SetPlayerStat(PlayerStat.Milestone, 4);
                // Two gardens are played through so that the player meets the guest's gating.
                GardenPlayTests.PlayGardensThrough(context, 2);
                // A floor must be unlocked for the guest to have somewhere to appear; the Carrot
                // crop floor is unlocked only when none is.
                if (!context.Game.IsHaveFloorUnlocked())
                    context.Game.UnlockFloorOnly("Carrot001CropTemplate");
                for (int frame = 0; frame < 10; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                FestivalUnitHudButton shortcut = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<FestivalUnitHudButton>();
                // The HUD shortcut stays hidden until a festival guest is waiting.
                Assert.False(shortcut.gameObject.activeSelf);
                // Raising countSinceLastSummon pushes the next summon toward the festival guest
                // instead of a regular investor.
                context.Game.festivalManager.specialGuest.countSinceLastSummon = 11;
                Unit guest = null;
                // Runs up to 900 frames (90 simulated seconds) until the guest unit exists and
                // sits in UnitStateFestWaitForClick.
                for (int frame = 0; frame < 900 && !(guest?.unitState is UnitStateFestWaitForClick); frame++)
                {
                    // The RNG is reseeded with 60 before every frame, so whatever draws during
                    // that frame draws the same values however many frames came before.
                    context.Game.rng = new RandomUtil.Generator(60);
                    EngineLoop.RunFrame(0.1f);
                    guest = context.Game.GetUnit(context.Game.GetUnitIdByTemplateId("FestPrideUnitTemplate"));
                }
                Assert.True(shortcut.gameObject.activeSelf);
                // Before the tap no overlay dialog is open, so the dialog found after the tap must
                // come from the shortcut.
                Assert.Null(MetaManager.instance.view.GetSubView<OverlaySubView>().GetComponentInChildren<global::Miraren.UI.UIOverlayDialog>());
                shortcut.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // Thirty frames give the shortcut's request time to reach the overlay layer.
                for (int frame = 0; frame < 30; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.NotNull(MetaManager.instance.view.GetSubView<OverlaySubView>().GetComponentInChildren<global::Miraren.UI.UIOverlayDialog>());
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_60_CookieMapGridTranslatesOnOddOffsetHexesAndTheSummonedFestivalGuestsGameDigsContinuesAndPays()
        {
            // Pins one translation on the cookie map's odd-offset hex grid: arguments (0, 1, 0, 1)
            // must give (1, 2).
            Assert.Equal(new Vector2Int(1, 2), CookieCrackerUtil.TranslateGrid(0, 1, 0, 1));
            string output = StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 6, 2);
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                context.Game.SetPlayerStat(PlayerStat.Milestone, 4);
                // The RNG is seeded once before startup and again each frame below, so both the
                // startup draws and the guest's map are reproducible.
                context.Game.rng = new RandomUtil.Generator(60);
                // Sub-chapter stage 2 is part of the progress the guest needs.
                context.Game.SetPlayerStat(PlayerStat.CurrentSubChapStage, 2);
                if (!context.Game.IsHaveFloorUnlocked())
                    context.Game.UnlockFloorOnly("Carrot001CropTemplate");
                for (int frame = 0; frame < 10; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                // As in AG_59, a high count since the last summon steers the next summon to the
                // festival guest.
                context.Game.festivalManager.specialGuest.countSinceLastSummon = 11;
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();

                // The investor's turn brings the festival guest; a tap on it and the accept open its game. The guest's map
                // is drawn as it comes, from a seed set each frame (what else draws before it hangs on the wall clock).
                Unit guest = null;
                // The loop exits as soon as the guest waits for a click, or after 900 frames.
                for (int frame = 0; frame < 900 && !(guest?.unitState is UnitStateFestWaitForClick); frame++)
                {
                    context.Game.rng = new RandomUtil.Generator(60);
                    EngineLoop.RunFrame(0.1f);
                    guest = context.Game.GetUnit(context.Game.GetUnitIdByTemplateId("FestPrideUnitTemplate"));
                }
                // Taps the guest's sprite directly. A null pointer event is passed because the
                // handler is expected not to read it.
                context.View.GetSubView<UnitsSubView>().GetUnitView(guest.instanceId).UnitSprite.OnPointerClick(null);
                EngineLoop.RunFrame(0.1f);
                // Accepting the dialog starts the cookie-cracker game, whose overlay opens a few
                // frames later.
                overlays.GetComponentInChildren<global::Miraren.UI.UIOverlayDialog>().dialog.acceptButton.onClick.Invoke();
                CookieCrackerGameView game = null;
                // Polls up to 30 frames for the game overlay.
                for (int frame = 0; frame < 30 && game == null; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    game = overlays.GetOpenedOverlay<CookieCrackerGameView>();
                }
                // A tap while the board's cells still appear digs nothing.
                game.mapView.gridParent.GetComponentInChildren<CookieCrackerGridView>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                for (int frame = 0; frame < 30; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                // The map lives in the guest's cookie-cracker unit state, not in the view, so the
                // cast fails if the guest has left that state.
                CookieCrackerMap map = ((UnitStateFestCookieCracker)guest.unitState).map;
                Assert.Equal(10, map.numDigsLeft);

                // Each dig is a tap on a cell; when the digs run out the continue dialog offers more for an ad or gems, once the
                // last dig's reveal has played (or, every treasure found, the claim opens).
                CookieCrackerMissedTreasuresDialog Dig()
                {
                    // Tapping the same grid view each time relies on each dig moving the view's
                    // first active cell on to one not yet dug.
                    for (int tap = 0; tap < 100 && map.numDigsLeft > 0 && map.hiddenTreasures.Count > 0; tap++)
                    {
                        game.mapView.gridParent.GetComponentInChildren<CookieCrackerGridView>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        for (int frame = 0; frame < 20; frame++)
                        {
                            EngineLoop.RunFrame(0.1f);
                        }
                    }
                    for (int frame = 0; frame < 100 && overlays.GetOpenedOverlay<CookieCrackerMissedTreasuresDialog>() == null && overlays.GetOpenedOverlay<CostConfirmDialog>() == null; frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                    return overlays.GetOpenedOverlay<CookieCrackerMissedTreasuresDialog>();
                }
                CookieCrackerMissedTreasuresDialog continueDialog = Dig();
                // The first continue dialog offers both ad and gems, with no cancel, so the player
                // can only pay to go on.
                Assert.Equal(new[] { true, true, false }, new[] { continueDialog.adsButton.gameObject.activeSelf, continueDialog.gemsButton.gameObject.activeSelf, continueDialog.cancelButton.gameObject.activeSelf });
                // Each pass watches an ad, checks that the map got 5 new digs, and digs again; the
                // loop ends when Dig returns null, meaning the claim dialog opened instead.
                for (int play = 0; continueDialog != null; play++)
                {
                    continueDialog.adsButton.button.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                    // The dialog closes on the ad's reward within one frame.
                    Assert.False(continueDialog.IsOpen);
                    Assert.Equal(5, map.numDigsLeft);
                    continueDialog = Dig();
                }

                // Every treasure found, the first play's claim pays them x1.5 for an ad, and the guest leaves.
                Assert.Empty(map.hiddenTreasures);
                // The currency is sampled before claiming, so the later delta covers only this
                // claim.
                IdleNum currency = context.Game.GetResourceCount(SpecType.FestPride);
                CostConfirmDialog claim = overlays.GetOpenedOverlay<CostConfirmDialog>();
                // finalTokenMul is the map's multiplier; 1.5 is the first play's ad boost.
                Assert.Equal(1.5f, map.finalTokenMul);
                // altCostButton is the ad option of the claim dialog.
                claim.altCostButton.button.onClick.Invoke();
                // Runs up to 300 frames until the guest leaves the floor, skipping chest
                // animations on the way.
                for (int frame = 0; frame < 300 && context.Game.GetUnit(guest.instanceId) != null; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    UIChestOpeningView chestOpening = overlays.GetOpenedOverlay<UIChestOpeningView>();
                    // A playing chest view is skipped with its full-screen button; a finished one
                    // is closed, so the next reward or the guest's exit can proceed.
                    if (chestOpening != null && chestOpening.IsPlaying)
                    {
                        chestOpening.transform.Find("ScreenButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    }
                    else
                    {
                        chestOpening?.RequestClose();
                    }
                }
                // Payout is the sum of found treasure values times 1.5, rounded. For example,
                // treasures of 20, 30 and 40 give 90 × 1.5 = 135.
                Assert.Equal(System.Math.Round(map.foundTreasures.Sum(treasure => treasure.value) * 1.5), (double)(context.Game.GetResourceCount(SpecType.FestPride) - currency));
                Assert.Null(context.Game.GetUnit(guest.instanceId));
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_61_TreasuresScoreTwentyThirtyFortyBySize()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // The Pride controller is cast to the cookie-cracker controller; the fact depends
                // on Pride using that controller.
                FestivalCookieCrackerController controller = (FestivalCookieCrackerController)FestivalController.GetFestivalController(FestivalType.Pride);
                CookieCrackerTileSetCollection collection = controller.GetTileSetCollection();
                // Size groups 1 to 3 are drawn four times each from the shared game RNG.
                for (int group = 1; group <= 3; group++)
                {
                    for (int draw = 0; draw < 4; draw++)
                    {
                        CookieCrackerTreasureTileSet treasure = collection.GetNextCandyTileSetBySize(context.Game.rng, group);
                        int cells = treasure.positions.Length;
                        // Value follows cell count: up to 2 cells score 20, up to 4 score 30, more
                        // score 40.
                        Assert.Equal(cells <= 2 ? 20 : cells <= 4 ? 30 : 40, treasure.value);
                        // The same values expressed per group: 10 + 10 × group gives 20, 30 and 40
                        // for groups 1, 2 and 3.
                        Assert.Equal(10 + 10 * group, treasure.value);
                    }
                }
            });
        }

        [Fact]
        public void AG_61_SchoolFortyPointTreasuresCoverAsManyCellsAsTheyList()
        {
            // A fresh collection deals both of its 40-point pieces in the first two draws.
            CookieCrackerTileSetCollection collection = new CookieCrackerSchoolTileSetCollection();
            // A fixed seed makes the two draws reproducible.
            RandomUtil.Generator rng = new RandomUtil.Generator(1);
            for (int draw = 0; draw < 2; draw++)
            {
                CookieCrackerTreasureTileSet treasure = collection.GetNextCandyTileSetBySize(rng, 3);
                // No position repeats within a piece, so a piece's cell count equals the cells it
                // covers.
                Assert.Equal(treasure.positions.Length, treasure.positions.Distinct().Count());
            }
        }

        [Fact]
        public void AG_62_RaceInTheCalendarStartsShowsItsHudButtonAndRanksTiesTogether()
        {
            string output = StartTests.Run(() =>
            {
                // This clock places the player in the Alice race's window.
                StartTests.SetClock(2027, 1, 16);
                // On an iPhone the race's featured boxes earn a guarantee; the store approves the purchases.
                Application.platform = RuntimePlatform.IPhonePlayer;
                // Every purchase is approved, so store buys complete without a real store.
                UnityEngine.Purchasing.StoreController.testApprovePurchase = id => true;
                try
                {
                    GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                    // One garden played and farmer level 1 are what the race needs to start.
                    GardenPlayTests.PlayGardensThrough(context, 1);
                    context.Game.SetPlayerStat(PlayerStat.FarmerLevel, 1);
                    for (int frame = 0; frame < 10; frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                    Assert.Equal("RaceAlice_2027", context.Game.liveEventManager.eventId);
                    Assert.True(context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<RaceHudButton>().gameObject.activeSelf);
                    // The leaderboard is replaced with two tied rivals at 50 and the player at 40
                    // to check tie handling.
                    context.Game.auxRaceManager.leaderboardEntries = new[]
                    {
                        new dbLeaderboardEntry<Avatar> { pid = "a", score = 50, json = new Avatar("AvatarYouUnitTemplate") },
                        new dbLeaderboardEntry<Avatar> { pid = "b", score = 50, json = new Avatar("AvatarYouUnitTemplate") },
                        new dbLeaderboardEntry<Avatar> { pid = "me", score = 40, json = new Avatar("AvatarYouUnitTemplate") }
                    };
                    // Ties share a rank, and the next distinct score takes the following rank: 50,
                    // 50, 40 give ranks 0, 0, 1, not 0, 1, 2.
                    Assert.Equal(0, RaceGardenAISubControllerExt.GetPlayerRank(context.Game, "a"));
                    Assert.Equal(0, RaceGardenAISubControllerExt.GetPlayerRank(context.Game, "b"));
                    Assert.Equal(1, RaceGardenAISubControllerExt.GetPlayerRank(context.Game, "me"));

                    // The HUD button opens the race screen, whose timer counts down as the clock moves; its store button
                    // opens the store at the race's boxes.
                    context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<RaceHudButton>().button.onClick.Invoke();
                    OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                    UIRaceEventView raceView = overlays.GetOpenedOverlay<UIRaceEventView>();
                    string timer = raceView.timerText.text;
                    // Advances the clock 5 s and runs a frame so the timer text must change from
                    // the value read before.
                    StartTests.SetClock(ServerTimeSubManager.serverTimeUtc.AddSeconds(5));
                    EngineLoop.RunFrame(0.1f);
                    Assert.True(raceView.timerPanel.activeSelf);
                    Assert.NotEqual(timer, raceView.timerText.text);
                    raceView.transform.Find("StoreButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    StoreView store = overlays.GetOpenedOverlay<StoreView>();
                    // Finds the store cell by offer id, taps it, confirms, and runs a frame so the
                    // purchase resolves.
                    void Buy(string offerId)
                    {
                        System.Array.Find(store.GetComponentsInChildren<StoreItemCell>(), cell => cell.Offer?.id == offerId).purchaseButton.onClick.Invoke();
                        overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                        EngineLoop.RunFrame(0.1f);
                    }

                    // 13 featured boxes bought: the guarantee's claim pays 10 keys and leaves 3.
                    foreach (string offerId in new[] { "AliceLootboxTemplateHigh", "AliceLootboxTemplateMid", "AliceLootboxTemplateSmall", "RaceAliceLootboxTemplate" })
                    {
                        Buy(offerId);
                    }
                    // Ten frames let the purchases' chests and progress updates settle before the
                    // claim.
                    for (int frame = 0; frame < 10; frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                    store.GetComponentInChildren<StoreItemRaceSetCell>().ProgressbarView.ClaimKeysButton.onClick.Invoke();
                    // After the claim pays 10 keys, featuredBoxOpened holds the remainder, 13 − 10
                    // = 3.
                    Assert.Equal(3, context.Game.lootboxManager.featuredBoxOpened);
                    Assert.Equal(10.0, (double)context.Game.GetResourceCount(SpecType.Key_GuaranteedOutfitLootbox));

                    // The boxes' hat, crafted and worn, earns race points for each box opened: the keys' legendary box.
                    OutfitInfoView info = GardenMetaTests.OpenOutfitInfo(context, "HdAliceOutfitTemplate");
                    info.upgradeButton.onClick.Invoke();
                    info.equipYouButton.onClick.Invoke();
                    // The race screen marks the hat as equipped among its featured outfits.
                    Assert.True(raceView.featuredOutfitsPool.GetActiveObjects<UIRaceFeaturedOutfitView>().Single(view => view.OutfitId == "HdAliceOutfitTemplate").isEquippedPanel.activeSelf);
                    // The delta is points not yet counted by the server; its value here is the
                    // baseline for the next box.
                    int points = context.Game.liveEventManager.GetRacePtsDelta();
                    Buy("RaceGuaranteedAliceLootboxTemplate");
                    // Opening the guaranteed box with the hat worn adds 5 race points to the
                    // pending delta.
                    Assert.Equal(points + 5, context.Game.liveEventManager.GetRacePtsDelta());

                    // The leaderboard server counts them: the journal empties and the race screen shows the player's score.
                    for (int frame = 0; frame < 10; frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                    Assert.Empty(context.Game.liveEventManager.raceJournal);
                    // After the sync the player's row shows the pending points as its score.
                    Assert.Equal((points + 5).ToString(), raceView.selfLeaderboardCell.scoreText.text);
                    // The rivals raced too: their scores rose with the sync.
                    Assert.True(context.Game.auxRaceManager.leaderboardEntries.Where(entry => entry.pid != context.Game.GetPlayerId()).Sum(entry => entry.score) > 0);

                    // The race screen shows the player's eleven rivals, each by its name, beside the player's own row.
                    UIRaceLeaderboardCell[] rows = raceView.leaderboardScroller.GetComponentsInChildren<UIRaceLeaderboardCell>();
                    // Twelve rows are expected: eleven named rivals and the player's own row,
                    // whose name text is empty.
                    Assert.Equal(12, rows.Length);
                    Assert.Equal(11, rows.Count(row => !string.IsNullOrEmpty(row.nameText.text)));

                    // Five rivals finish ahead, each on its own score, as the race server answers: the player ends 6th.
                    dbLeaderboardEntry<Avatar>[] group = MetaManager.instance.GetSubManager<global::Miraren.Account.PlayerAuxSubManager>().GetDbPlayerAux().playerAuxData.raceAuxManager.leaderboardEntries;
                    for (int entry = 1; entry < group.Length; entry++)
                        group[entry].score = entry <= 5 ? 1000 + entry : 0;

                    // The player closes the offer the start showed and the boxes' chests, so the mail guide runs; the
                    // race's end mails its result beside a mail the server sent before (id 1), whose dialog is up.
                    overlays.GetOpenedOverlay<StoreOfferPopupView>().CloseButton.onClick.Invoke();
                    overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                    // A promo code mail with instance id 1 stands for mail received before the
                    // race ended.
                    context.Game.mailboxManager.mails.Add(new MailPromoCode { instanceId = 1, promoCode = "TULIP" });
                    // Moving the clock a week ahead ends the race, and up to ten frames wait for
                    // the result mail to arrive.
                    StartTests.SetClock(2027, 1, 23);
                    for (int frame = 0; frame < 10 && context.Game.mailboxManager.mails.Count < 2; frame++)
                        EngineLoop.RunFrame(0.1f);
                    // The order is preserved: the earlier mail comes first and the race result
                    // second.
                    Assert.Equal(new[] { typeof(MailPromoCode), typeof(MailRaceResult) }, context.Game.mailboxManager.mails.Select(mail => mail.GetType()));

                    // The player collects the waiting mail, then the result: 6th is paid the tier from 4th (50 gems), and
                    // the claim ends, so a later mail (a vote's thanks) is claimed too.
                    T Opened<T>() where T : global::Miraren.UI.MetaUI.UIOverlay
                    {
                        for (int frame = 0; frame < 40 && overlays.GetOpenedOverlay<T>() == null; frame++)
                            EngineLoop.RunFrame(0.1f);
                        return overlays.GetOpenedOverlay<T>();
                    }
                    // Waits up to 40 frames for the chest animation to finish, then closes it.
                    void CloseChests()
                    {
                        UIChestOpeningView chests = Opened<UIChestOpeningView>();
                        for (int frame = 0; frame < 40 && chests.IsPlaying; frame++)
                            EngineLoop.RunFrame(0.1f);
                        chests.closeButton.onClick.Invoke();
                    }
                    // The accept collects the promo mail, whose chests are closed before the gem
                    // count is sampled.
                    Opened<global::Miraren.UI.UIOverlayDialog>().dialog.acceptButton.onClick.Invoke();
                    CloseChests();
                    double gems = (double)context.Game.GetResourceCount(SpecType.Gem);
                    UIRaceRewardClaimDialog claimDialog = Opened<UIRaceRewardClaimDialog>();
                    Assert.Equal("6", claimDialog.rankText.text);
                    // The gems are paid when the claim dialog opens: 6th place falls in the tier
                    // starting at 4th, which pays 50.
                    Assert.Equal(gems + 50, (double)context.Game.GetResourceCount(SpecType.Gem));
                    claimDialog.transform.Find("ClaimButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    CloseChests();
                    Opened<UIRaceLeaderboardView>().CloseButton.onClick.Invoke();
                    // A vote thanks mail is added after the race claim to check that the mail flow
                    // keeps running once the claim ends.
                    context.Game.mailboxManager.mails.Add(new MailChallengeHouseVoted { instanceId = 3, eventId = "GYEvent", challengeHouseDefId = "GYChallenge" });
                    Opened<CostConfirmDialog>().costButton.button.onClick.Invoke();
                    CloseChests();
                    EngineLoop.RunFrame(0.1f);
                    Assert.Empty(context.Game.mailboxManager.mails);
                    // The thanks mail adds 3 gems beyond the race's 50, and the mailbox ends
                    // empty.
                    Assert.Equal(gems + 53, (double)context.Game.GetResourceCount(SpecType.Gem));
                }
                finally
                {
                    // Restores the shared static hooks whether the run passed or threw.
                    Application.platform = RuntimePlatform.Android;
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                }
            });
            // The server race-start request appears exactly once in the log.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "ServerGeneric race-start"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_62_TheRaceGuideThatStartsInTheHouseBringsTheGardenBackToShowItsButton()
        {
            string output = StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 1, 16);
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                GardenLogicContext context = manager.context;
                // The player is in the house when the race starts; its guide talks in the garden, whose HUD has the
                // race button, once the offers the start showed are closed.
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>().button.onClick.Invoke();
                Assert.True(manager.houseContext.View.IsViewDisplayed);
                context.Game.SetPlayerStat(PlayerStat.FarmerLevel, 1);
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                // Each frame closes whatever overlay is in front, until the race guide's speech
                // shows or 100 frames pass.
                for (int frame = 0; frame < 100 && tutorial.SpeechDialog?.IsDisplayed != true; frame++)
                {
                    overlays.GetFrontOverlay()?.RequestClose();
                    EngineLoop.RunFrame(0.1f);
                }
                // The guide brought the player back to the garden, whose HUD holds the race
                // button.
                Assert.True(context.View.IsViewDisplayed);
                Assert.Equal(global::I2.Loc.ScriptLocalization.Guide_Race.A_NewRace, tutorial.SpeechDialog.dialogText.text);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_62_QuestsPlayedByTapsWhileTheRaceRunsEarnARacePointForEachFloorStarOnce()
        {
            string output = StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 1, 16);
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                // Farmer level 1 lets the race start here; ten frames start it.
                context.Game.SetPlayerStat(PlayerStat.FarmerLevel, 1);
                for (int frame = 0; frame < 10; frame++)
                    EngineLoop.RunFrame(0.1f);
                Assert.Equal("RaceAlice_2027", context.Game.liveEventManager.eventId);

                // The player levels the floors and claims the quests by taps while the race runs: each star a floor's
                // level-up reaches is one race point, recorded once (its fly-up only shows it), counted by the server or
                // waiting in the journal.
                GardenPlayTests.PlayQuestsForHoney(context, 30, "Carrot001CropTemplate", "Tomato001CropTemplate");
                Assert.True(context.Game.questManager.questsCompleted > 0);
                // TimesGardenStarUp counts every star reached by floor level-ups during that play.
                int stars = context.Game.playerStatsManager.GetPlayerStat(PlayerStat.TimesGardenStarUp, 0);
                Assert.True(stars > 0);
                dbLeaderboardEntry<Avatar>[] group = MetaManager.instance.GetSubManager<global::Miraren.Account.PlayerAuxSubManager>().GetDbPlayerAux().playerAuxData.raceAuxManager.leaderboardEntries;
                // Each star is worth one race point, counted once: the server's score plus the
                // delta still waiting in the journal equals the star count. A star recorded twice
                // would push the sum above the count.
                Assert.Equal(stars, group.Single(entry => entry.pid == context.Game.GetPlayerId()).score + context.Game.liveEventManager.GetRacePtsDelta());
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_65_BubbleCooldownScoresQuarterAtSixMergesAndFullFromEight()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // Each merge count is set before the call, and the resulting cooldown score is
                // read back from the log line the call writes.
                foreach (int merges in new[] { 5, 6, 8, 9 })
                {
                    context.Game.mergeEventManager.bubbles.mergesSinceLastBubble = merges;
                    MergeHouseBubbleAISubController.IsOnMergeCreateBubble(context.Game, "MBItemMagicTome_00Template");
                }
            });
            // Takes the number after "cdScore: " up to the next space on every matching log line,
            // in call order.
            string[] scores = output.Split('\n').Where(line => line.Contains("IsOnMergeCreateBubble cdScore: "))
                .Select(line => line.Split("cdScore: ")[1].Split(' ')[0]).ToArray();
            // 5 merges score 0, 6 score 0.25, 8 and 9 score 1.
            Assert.Equal(new[] { "0", "0.25", "1", "1" }, scores);
        }

        [Fact]
        public void AG_66_GeneratorResetCostsCooldownMinutesPlusThree()
        {
            // Runs outside StartTests.Run, reading the server time directly.
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            MergeGenItem generator = new MergeGenItem { cdUntil = now + 90 };
            // Cooldowns of 90 s and 30 s cost 5 and 4. This fits whole minutes rounded up plus 3:
            // 2 + 3 and 1 + 3.
            Assert.Equal(5, generator.GetGenResetCost());
            generator.cdUntil = now + 30;
            Assert.Equal(4, generator.GetGenResetCost());
            generator.cdUntil = 0;
            // No cooldown left costs nothing.
            Assert.Equal(0, generator.GetGenResetCost());

            // A spawner bought in the event's store (the store approves it) waits in the queue; the queue button's tap
            // puts it on the board.
            string output = StartTests.Run(() =>
            {
                // The store is open to a player who has played the first garden through.
                UIMergeEventView mergeView = OpenMergeScreen(out HouseGame house, out _, out _, 1);
                mergeView.StoreButton.button.onClick.Invoke();
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                UIMergeEventStoreView store = overlays.GetOpenedOverlay<UIMergeEventStoreView>();
                StoreItemCell spawnerOffer = store.offerMultiItemPool.GetActiveObjects<StoreItemCell>().Single(c => c.Offer.id == "MergeSpawnerOffer2");
                // Only the spawner offer's IAP product id is approved, so any other purchase in
                // the window would fail.
                UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == spawnerOffer.Offer.cost.GetIAPProductId();
                try
                {
                    spawnerOffer.purchaseButton.onClick.Invoke();
                    overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                    EngineLoop.RunFrame(0.1f);
                }
                finally
                {
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                }
                // A frame after the purchase lets the chest view open before it is closed.
                EngineLoop.RunFrame(0.1f);
                overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                store.CloseButton.onClick.Invoke();
                // The queue button appears only when something waits in the queue.
                Assert.True(mergeView.queueButton.gameObject.activeSelf);
                mergeView.queueButton.button.onClick.Invoke();
                // The queued spawner leaves the queue and lands on the board, and the button then
                // hides.
                Assert.Empty(house.mergeEventManager.queuedItems);
                Assert.Contains(house.mergeEventManager.board.GetAll(), item => item.templateId == "MBGenItemMagicGenCauldron_01Template");
                Assert.False(mergeView.queueButton.gameObject.activeSelf);
            });
            Assert.DoesNotContain("Exception", output);
        }

        /// <summary>
        /// Starts the garden in the shipped Magic School event's March window.
        /// </summary>
        static HouseLogicContext StartMergeEvent(int gardensPlayed = 0)
        {
            StartTests.SetClock(2027, 3, 2);
            new GameObject("MetaManager").AddComponent<MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            manager.context.Game.guideManager.completedGuideIds.AddRange(GuideAISubController.controllers.ConvertAll(guide => guide.GetGuideId()));
            manager.context.Game.SetPlayerStat(PlayerStat.StarCount, 2);
            for (int frame = 0; frame < 10; frame++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            GardenPlayTests.PlayGardensThrough(manager.context, gardensPlayed);
            return manager.houseContext;
        }

        /// <summary>
        /// Each item of the order is created as Static on the vacant cell nearest the origin, so
        /// the board holds exactly what the order lists. One frame lets the view add the items
        /// before the order cell's tap requests completion.
        /// </summary>
        static void CompleteOrderFromTheBoard(HouseLogicContext house, MergeOrder order)
        {
            foreach (string itemId in order.itemIds)
            {
                // FindClosestVacantLoc is called once per item, so each new item takes a different
                // free cell.
                house.Game.MergeBoardCreateItem(itemId, new MergeSpawnContextBoard(house.Game.mergeEventManager.board.FindClosestVacantLoc(house.Game, new Vector2Int(0, 0))), MergeItemStatus.Static, false);
            }
            EngineLoop.RunFrame(0.1f);
            MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIMergeEventView>().orderScroller.GetOrderCell(order.orderId).button.onClick.Invoke();
        }

        [Fact]
        public void AG_65_DeletingABubblePopsItIntoTheEventCoin()
        {
            StartTests.Run(() =>
            {
                HouseLogicContext house = StartMergeEvent();
                Vector2Int cell = house.Game.mergeEventManager.board.FindClosestVacantLoc(house.Game, new Vector2Int(0, 0));
                // MergeItemStatus.Bubble creates the item as a bubble rather than as a regular
                // item.
                MergeItem bubble = house.Game.MergeBoardCreateItem("MBItemMagicTome_01Template", new MergeSpawnContextBoard(cell), MergeItemStatus.Bubble, false);
                // The delete request is raised with the cell coordinates and the item, as the view
                // would send it.
                house.View.ViewEventMergeDeleteItemDataRequested(EventDataPool.instance.GetViewEventMergeDeleteItemRequestedData(cell.x, cell.y, bubble));
                Assert.Null(house.Game.mergeEventManager.board.GetBoardItemByUuid(bubble.uuid));
                // The bubble's cell now holds the event coin item in its place.
                Assert.Equal("MBLootItemMagicCoins_00Template", house.Game.mergeEventManager.board.GetBoardItem(cell.x, cell.y).templateId);
            });
        }

        [Fact]
        public void AG_67_ChargesTake295sAtThreeSetsAndMOrdersAtFourSetsTarget21To27()
        {
            int[] chargesAtComplete = new int[2];
            string output = StartTests.Run(() =>
            {
                OpenMergeScreen(out _, out _, out _);
                // OpenMergeScreen's house is discarded, and the context is fetched from the scene
                // object to get the HouseLogicContext.
                HouseLogicContext house = GameObject.Find("GardenGameManager").GetComponent<GardenGameManager>().houseContext;
                long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                MergeOrders orders = house.Game.mergeEventManager.orders;
                // A fresh event starts with a single order of symbol T.
                Assert.Equal("T", orders.orders.Single().orderSymbol);
                orders.orderSize.numOrderSets = 3;
                // Three order sets with one T completed set up the state in which a completion
                // grants charges.
                orders.IncNumOrdersCompleted('T');
                orders.orderCharges.charges = 4;
                // Charges start at 4, with the cooldown begun 700 s ago.
                orders.orderCharges.chargeCdStartAt = now - 700;
                // The order's items leave the board.
                List<string> deleted = new List<string>();
                house.Game.ModelEventMergeDeleteItem += data => deleted.Add(data.item.templateId);
                // The charge count and the cooldown offset are captured at the moment the
                // completion event fires, before anything later changes them.
                house.Game.ModelEventMergeOrderComplete += data => chargesAtComplete = new[] { orders.orderCharges.charges, (int)(orders.orderCharges.chargeCdStartAt - now) };
                CompleteOrderFromTheBoard(house, orders.orders[0]);
                // 700 s at 295 s per charge adds 2 charges (4 → 6). The start moves forward 2 ×
                // 295 = 590 s, leaving it 700 − 590 = 110 s in the past.
                Assert.Equal(new[] { 6, 2 * 295 - 700 }, chargesAtComplete);
                // Only the order's own Tome tier 2 is deleted; no other board item is touched.
                Assert.Equal(new[] { "MBItemMagicTome_02Template" }, deleted);

                // Four sets with index 1 in the set are expected to make the next generated order
                // an M order.
                orders.orderSize.numOrderSets = 4;
                orders.orderSize.indexInSet = 1;
                CompleteOrderFromTheBoard(house, orders.orders[0]);
                Assert.Equal("M", orders.orders.Last().orderSymbol);
            });
            // The last generated order's target value is read from the log and must fall within 21
            // to 27.
            string target = output.Split('\n').Last(line => line.Contains("GenerateNextOrder Target Value: ")).Split("Target Value: ")[1].Trim();
            Assert.InRange(int.Parse(target), 21, 27);
        }

        [Fact]
        public void MergeOrderWithItemsMissingFromTheBoardThrowsAndStaysOpen()
        {
            StartTests.Run(() =>
            {
                HouseLogicContext house = StartMergeEvent();
                MergeOrder order = house.Game.mergeEventManager.orders.orders.Single();
                // The completion is requested with none of the order's items on the board.
                UnityException missing = Assert.Throws<UnityException>(() => house.View.ViewEventMergeOrderCompleteRequested(EventDataPool.instance.GetViewEventMergeOrderCompleteRequestedData(order.orderId)));
                Assert.Contains("failed to find all order items", missing.Message);
                // The same order instance stays open; the failure did not consume or replace it.
                Assert.Same(order, house.Game.mergeEventManager.orders.orders.Single());
            });
        }

        [Fact]
        public void AG_68_TheEventStartsItsBoardAndItsStoreSellsTheOutfitBoxAt100Then150Then200()
        {
            string output = StartTests.Run(() =>
            {
                UIMergeEventView mergeView = OpenMergeScreen(out HouseGame house, out MergeItem bubble, out MergeItem item);
                // The running merge house uses the Magic School class potions template.
                Assert.Equal("MergeMagicSchClassPotionsHouseTemplate", house.houseManager.GetHouse(HouseType.Merge).houseTemplateId);
                MergeItem generator = house.mergeEventManager.board.GetAll().First(boardItem => boardItem.templateId == "MBGenItemMagicGenTree_00Template");
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // With no energy, a tap on a generator offers energy: the ad offer's claim gives 15.
                UIMergeBoardItemView generatorView = mergeView.boardView.GetItemView(generator.uuid);
                // Two press-and-release pairs on the generator reach the energy offer.
                generatorView.OnButtonPress();
                generatorView.OnButtonRelease();
                generatorView.OnButtonPress();
                generatorView.OnButtonRelease();
                overlays.GetOpenedOverlay<UIMergeEnergyBuyDialog>().adClaimButton.button.onClick.Invoke();
                // The ad claim goes through the confirm dialog and grants 15 energy at once.
                overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                Assert.Equal(15, house.mergeEventManager.GetEnergy());
                EngineLoop.RunFrame(0.1f);
                overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();

                // AG-66: a tap on the generator spends a point, shown by the screen's energy counter, and when the
                // next point is due it recharges and the counter's timer counts down to the one after (120 s).
                generatorView.OnButtonPress();
                generatorView.OnButtonRelease();
                // The energy counter lives in the screen's anchored resource list.
                ResourceViewMergeEnergy counter = mergeView.anchorResourceList.GetChild<ResourceViewList>().resourceViews.OfType<ResourceViewMergeEnergy>().Single();
                Assert.Equal("14", counter.GetComponentInChildren<UIResourceInfoCount>().text.text);
                // The clock jumps to the recharge time, and a 0.3 s frame lets the counter refresh
                // to 15. The timer then shows the full 120 s to the following point.
                StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(house.mergeEventManager.nextEnergyRechargeAt));
                EngineLoop.RunFrame(0.3f);
                Assert.Equal("15", counter.GetComponentInChildren<UIResourceInfoCount>().text.text);
                Assert.Equal("00:02:00", counter.timerText.text);

                // The store (the screen's store button) sells the outfit box for the coins the second spawner
                // offer brings (the store approves it, once the store is open to the player).
                GameObject.Find("GardenGameManager").GetComponent<GardenGameManager>().context.Game.SetPlayerStat(PlayerStat.SeasonBigLevelId, 1);
                mergeView.StoreButton.button.onClick.Invoke();
                UIMergeEventStoreView store = overlays.GetOpenedOverlay<UIMergeEventStoreView>();
                // Looks up a cell by offer id across both the single and multi item pools, and
                // fails unless exactly one matches.
                System.Func<string, StoreItemCell> cell = offerId => store.offerSingleItemPool.GetActiveObjects<StoreItemCell>().Concat(store.offerMultiItemPool.GetActiveObjects<StoreItemCell>()).Single(c => c.Offer.id == offerId);
                List<string> prices = new List<string>();
                // Each pass buys one spawner offer for its coins and then one outfit box, reading
                // the box's price before each buy. The two passes plus the final read give three
                // prices.
                for (int bought = 0; bought < 2; bought++)
                {
                    string productId = cell("MergeSpawnerOffer2").Offer.cost.GetIAPProductId();
                    // The approval is bound to this pass's product id and cleared in finally.
                    UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == productId;
                    try
                    {
                        cell("MergeSpawnerOffer2").purchaseButton.onClick.Invoke();
                        overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                        EngineLoop.RunFrame(0.1f);
                    }
                    finally
                    {
                        UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
                    }
                    EngineLoop.RunFrame(0.1f);
                    overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                    prices.Add(cell("MergeOutfitBox").costButton.costText.text);
                    cell("MergeOutfitBox").purchaseButton.onClick.Invoke();
                    overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                    EngineLoop.RunFrame(0.1f);
                    overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                }
                prices.Add(cell("MergeOutfitBox").costButton.costText.text);
                // The box price rises 100, 150, 200 with each purchase.
                Assert.Equal(new[] { "100", "150", "200" }, prices);
                // Two spawner offers at 200 coins each, less boxes bought at 100 and 150, leave
                // 150 coins.
                Assert.Equal(200 + 200 - 100 - 150, (double)house.GetResourceCount(SpecType.SpecType_Merge4));
                store.CloseButton.onClick.Invoke();
                Assert.False(store.IsOpen);

                // An order's coins fly to the screen's counter of the event's currency, which then shows the player's coins.
                CompleteOrderFromTheBoard(GameObject.Find("GardenGameManager").GetComponent<GardenGameManager>().houseContext, house.mergeEventManager.orders.orders[0]);
                EngineLoop.RunFrame(0.1f);
                // The counter's text equals the model's currency after the order's coins fly in.
                Assert.Equal(house.GetResourceCount(SpecType.SpecType_Merge4).ToString(), mergeView.anchorResourceList.GetChild<ResourceViewList>().resourceViews.OfType<ResourceViewMerge>().Single().GetComponentInChildren<UIResourceInfoCount>().text.text);
                mergeView.CloseButton.onClick.Invoke();
                Assert.False(mergeView.IsOpen);
            });
            Assert.DoesNotContain("Exception", output);
            // Error lines in the log also fail this fact, not only exceptions.
            Assert.DoesNotContain("Error: [", output);
        }

        [Fact]
        public void AG_69_EarlyPetsUnlockAtTheSixthQuestOfTheTargetGreenhouse()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // The A/B override enables the early pets mode, and finally resets it to 0 for
                // later facts.
                ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.August2026EarlyPets;
                try
                {
                    context.Game.SetPlayerStat(PlayerStat.MainChapter, 0);
                    // Main chapter 0 and 3 greenhouse quests put the player at the target
                    // greenhouse.
                    context.Game.SetPlayerStat(PlayerStat.GreenhouseTotalQuestsFinished, 3);
                    context.Game.questManager.questsCompleted = 5;
                    // At 5 completed quests the player is still questing there; the 6th unlocks
                    // pets.
                    Assert.Equal(PetEventGardenAISubControllerExt.PetsUnlockState.AtTargetGreenhouseQuesting, PetEventGardenAISubControllerExt.GetPetsUnlockState(context.Game));
                    context.Game.questManager.questsCompleted = 6;
                    Assert.Equal(PetEventGardenAISubControllerExt.PetsUnlockState.Unlocked, PetEventGardenAISubControllerExt.GetPetsUnlockState(context.Game));
                    // Unlocked with no pet event running, the pet HUD's tap opens its tooltip.
                    context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<PetHudButton>().button.onClick.Invoke();
                    Assert.NotNull(MetaManager.instance.view.GetSubView<global::Miraren.UI.MetaUI.TooltipSubView>().CurTooltip);
                }
                finally
                {
                    ClientConfig.config.abTestOverride = 0;
                }
            });
        }

        [Fact]
        public void AG_70_PetFeedCarriesXpOverSeveralLevels()
        {
            string output = StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 4, 2);
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                context.Game.SetPlayerStat(PlayerStat.MainChapter, 2);
                // Chapter 2 and season level 2 let the April pet event start on this clock.
                context.Game.SetPlayerStat(PlayerStat.SeasonBigLevelId, 2);
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                for (int frame = 0; frame < 10; frame++)
                    EngineLoop.RunFrame(0.1f);
                // A start-of-event offer popup may or may not show; it is closed if present.
                overlays.GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                PetEventManager pets = context.Game.petEventManager;
                Assert.Equal("PetGeneric_2027_04", pets.eventId);
                Assert.Equal("Pet001PetUnitTemplate", pets.eventPet.templateId);
                // The pet starts with 20 xp and 3 rewards claimed, and 100 food is granted.
                pets.petXp = 20;
                pets.petRewardsClaimed = 3;
                pets.ModPetFood(100);
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<PetHudButton>().button.onClick.Invoke();
                UIPetIncubatorView incubator = overlays.GetOpenedOverlay<UIPetIncubatorView>();
                PetEventController controller = PetEventController.GetPetEventController(PetEventType.Generic);
                // The feed amount covers the rest of level 1 and all of level 2 plus 5. For
                // example, if each level needs 50, the feed is 50 + 50 − 20 + 5 = 85, leaving
                // level 3 with 5 xp.
                int feed = controller.GetPetXpNeededToLvl(1) + controller.GetPetXpNeededToLvl(2) - 20 + 5;
                List<int> levels = new List<int>();
                pets.ModelEventPetXpUpdated += data => { };
                // Every level change is recorded, so one feed crossing two levels must raise two
                // events.
                pets.ModelEventPetLvlUpdated += data => levels.Add(data.newValue);

                // The feed is requested through the view event, as the UI would send it.
                context.View.ViewEventPetFeedRequested(EventDataPool.instance.GetViewEventPetFeedRequestedData(new IdleNum(feed)));

                Assert.Equal(new[] { 2, 3 }, levels);
                Assert.Equal(3, pets.petLvl);
                Assert.Equal(5, pets.petXp);
                // The incubator's bar shows the 5 carried xp as a share of level 3's need.
                Assert.Equal(5f / controller.GetPetXpNeededToLvl(3), incubator.curLevelBar.GetFill());
                Assert.Equal(100 - feed, pets.resourceManager.Get(SpecType.PetFood).RoundToInt());
                // A tap of the feed button feeds one more; the adopt button tells the level adoption needs.
                incubator.feedButton.OnPointerDown();
                incubator.feedButton.OnPointerUp();
                Assert.Equal(99 - feed, pets.resourceManager.Get(SpecType.PetFood).RoundToInt());
                incubator.adoptButton.onClick.Invoke();
                // The pet is below the adoption level, so the adopt tap shows the system text
                // rather than adopting.
                Assert.True(MetaManager.instance.view.GetSubView<SystemTextSubView>().IsShowing());
                // A tap on the crates' info shows what the crates are.
                incubator.cratesInfoPosition.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.NotNull(MetaManager.instance.view.GetSubView<global::Miraren.UI.MetaUI.TooltipSubView>().CurTooltip);
                // Fed to its first evolution, the pet's evolve ceremony opens on the new tier; its close button closes it.
                pets.ModPetFood(controller.GetPetXpNeededToLvl(3));
                context.View.ViewEventPetFeedRequested(EventDataPool.instance.GetViewEventPetFeedRequestedData(new IdleNum(controller.GetPetXpNeededToLvl(3))));
                UIPetEvolveCeremony ceremony = overlays.GetOpenedOverlay<UIPetEvolveCeremony>();
                // The ceremony names the new tier as evolution 1.
                Assert.Equal(PetEventGardenAISubControllerExt.GetPetEvolutionName(1), ceremony.tierNameNewText.text);
                ceremony.closeButton.onClick.Invoke();
                Assert.False(ceremony.IsOpen);

                // Once the event is over, its last chance reopens the incubator with its daily offers: the close button
                // warns of them, and the warning's reject closes it.
                incubator.CloseButton.onClick.Invoke();
                // Moving the clock past the event's end makes the next frames reopen the incubator
                // in last-chance mode.
                StartTests.SetClock(2027, 4, 16);
                for (int frame = 0; frame < 10; frame++)
                    EngineLoop.RunFrame(0.1f);
                UIPetIncubatorView lastChance = overlays.GetOpenedOverlay<UIPetIncubatorView>();
                Assert.True(lastChance.IsLastChance);
                lastChance.CloseButton.onClick.Invoke();
                // The close tap raises a warning about the daily offers, and its reject closes the
                // incubator.
                overlays.GetOpenedOverlay<global::Miraren.UI.UIOverlayDialog>().dialog.rejectButton.onClick.Invoke();
                Assert.False(lastChance.IsOpen);
            });
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("Error:", output);
        }

        [Fact]
        public void AG_71_TowerBombKeepsTheLineOpensDefuseAndAllowsOneAd()
        {
            string output = StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 4, 2);
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                GardenGame game = context.Game;
                game.SetPlayerStat(PlayerStat.MainChapter, 2);
                game.SetPlayerStat(PlayerStat.CurrentSubChapStage, 2);
                game.UnlockFloorOnly("Carrot001CropTemplate");
                // Polls up to 10 frames for the April pet event to start.
                for (int frame = 0; frame < 10 && game.petEventManager.eventId != "PetGeneric_2027_04"; frame++)
                    EngineLoop.RunFrame(0.1f);
                // The player holds the gems of a gem pack bought in the store, which the chapter opens.
                double gems = GardenMetaTests.BuyGems(context);
                // Investors came without the trainer until his chance reached one.
                game.petEventManager.specialGuestManager.countSinceLastSummon = 9;
                long trainerId = -1;
                // GetUnit(-1) returns null here, so the loop first runs a frame, then runs until
                // the trainer's id resolves or 3000 frames pass.
                for (int frame = 0; frame < 3000 && game.GetUnit(trainerId) == null; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    trainerId = game.GetUnitIdByTemplateId("PetTrainerTowerUnitTemplate");
                }
                Unit trainer = (Unit)game.GetUnit(trainerId);
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // Taps the trainer every frame until its dialog opens, because it may not accept
                // clicks as soon as it spawns.
                for (int frame = 0; frame < 300 && overlays.GetComponentInChildren<global::Miraren.UI.UIOverlayDialog>() == null; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    context.View.GetSubView<UnitsSubView>().GetUnitView(trainerId).UnitSprite.OnPointerClick(null);
                }
                overlays.GetComponentInChildren<global::Miraren.UI.UIOverlayDialog>().dialog.acceptButton.onClick.Invoke();
                // After the accept, waits up to 30 frames for the trainer to enter the tower state
                // that holds the run's data.
                for (int frame = 0; frame < 30 && !(trainer.unitState is UnitStatePetTrainerTower); frame++)
                    EngineLoop.RunFrame(1f / 30f);
                PetTowerData tower = ((UnitStatePetTrainerTower)trainer.unitState).towerData;
                UITowerGameView towerView = overlays.GetOpenedOverlay<UITowerGameView>();
                List<bool> adOffered = new List<bool>();
                // Plays lines until two bombs have been met or the tower runs out of lines.
                // adOffered records, for each bomb, whether the ad option showed.
                while (adOffered.Count < 2 && tower.CurrentLine < tower.LinesCount)
                {
                    // Until loot has dropped the rewards widget offers to give up; from the first loot on, to claim.
                    bool hasLoot = towerView.RewardsWidget.LootList.Any(loot => loot.dropCount > 0);
                    Assert.Equal(hasLoot, towerView.RewardsWidget.ClaimButton.activeSelf);
                    Assert.NotEqual(hasLoot, towerView.RewardsWidget.GiveUpButton.activeSelf);
                    int line = tower.CurrentLine;
                    // A line is drawn as its first box is tapped; a fixed seed draws the same line each time.
                    game.rng = new RandomUtil.Generator(71);
                    towerView.UITowerGridView.Lines[line].Boxes[0].button.onClick.Invoke();
                    for (int frame = 0; frame < 30; frame++)
                        EngineLoop.RunFrame(1f / 30f);
                    UITowerBombDialog dialog = overlays.GetOpenedOverlay<UITowerBombDialog>();
                    // With no bomb dialog the tap picked a safe box and the run moved to the next
                    // line.
                    if (dialog == null)
                    {
                        Assert.Equal(line + 1, tower.CurrentLine);
                        continue;
                    }
                    // A bomb holds the run on its line until it is defused.
                    Assert.Equal(line, tower.CurrentLine);
                    adOffered.Add(dialog.AdsButton.gameObject.activeSelf);
                    // The ad is used whenever offered; otherwise the gems option defuses the bomb.
                    if (dialog.AdsButton.gameObject.activeSelf)
                        dialog.AdsButton.button.onClick.Invoke();
                    else
                        dialog.GemsButton.button.onClick.Invoke();
                    for (int frame = 0; frame < 30; frame++)
                        EngineLoop.RunFrame(1f / 30f);
                    Assert.Equal(line + 1, tower.CurrentLine);
                }
                // The first bomb offers the ad and the second does not, so only one ad is allowed
                // per run.
                Assert.Equal(new[] { true, false }, adOffered);
                Assert.Equal(1, tower.AdsWatched);
                // The one gem defuse cost 15 gems.
                Assert.Equal(gems - 15, (double)game.GetResourceCount(SpecType.Gem));

                // The rewards widget's claim, shown once loot has dropped, asks to exit; the exit dialog's exit ends the run
                // and closes the tower.
                Assert.True(towerView.RewardsWidget.ClaimButton.activeSelf);
                // The claim opens the exit dialog, and its exit ends the run.
                towerView.RewardsWidget.ClaimButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                overlays.GetOpenedOverlay<UITowerExitDialog>().transform.Find("ExitButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                Assert.False(towerView.IsOpen);
                // The run's loot, the tower's food, is pet food once its ceremony closes.
                double food = tower.Loot.Sum(loot => (double)loot.dropCount) + (double)game.petEventManager.resourceManager.Get(SpecType.PetFood);
                // Five frames, each closing any chest view, let the loot ceremony finish.
                for (int i = 0; i < 5; i++) { EngineLoop.RunFrame(0.1f); overlays.GetOpenedOverlay<UIChestOpeningView>()?.closeButton.onClick.Invoke(); }
                Assert.Equal(food, (double)game.petEventManager.resourceManager.Get(SpecType.PetFood));
                PetEventGenericController controller = (PetEventGenericController)PetEventController.GetPetEventController(PetEventType.Generic);
                // The first of the generated daily offer sets holds the ad food offer, which pays
                // 20 food.
                SkySpecialOfferSetBase daily = controller.GenerateEventDailyOffers(context)[0];
                Assert.Equal(20.0, (double)daily.FindOfferById("DailyPetFoodAds").buy[0].dropCount);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_72_ViewEventDispatchThrowsForUnmappedAndSubclassedData()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // Event data of a type the handler does not map raises an exception whose message
                // starts with "Unsupported eventData Type".
                UnityException unmapped = Assert.Throws<UnityException>(() => GardenViewEventAIHandler.GetAndExecute(context, new UnmappedData()));
                Assert.StartsWith("Unsupported eventData Type", unmapped.Message);
                // A subclass of a mapped type also throws, so dispatch matches the data's exact
                // type, not its base types.
                Assert.Throws<UnityException>(() => GardenViewEventAIHandler.GetAndExecute(context, new SubclassedUnitClickedData()));
            });
        }

        /// <summary>
        /// Empty event types used only to reach the dispatcher's unsupported paths.
        /// </summary>
        class UnmappedData : EventData { }
        class SubclassedUnitClickedData : ViewEventUnitClickedData { }

        [Fact]
        public void AG_73_UnitTapSetsClickedAndUnknownIdOnlyLogs()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                Unit unit = context.Game.floorManager.floors.Values.First().unitsManager.Create("TapGuest");
                UnitStateClickable clickable = new UnitStateClickable();
                unit.SetUnitState(clickable);
                // A click on a clickable unit sets isClicked on its state.
                context.View.ViewEventUnitClicked(EventDataPool.instance.GetViewEventUnitClickedData(unit.instanceId));
                Assert.True(clickable.isClicked);
                // An unknown instance id does not throw; the handler only logs that the unit could
                // not be found.
                context.View.ViewEventUnitClicked(EventDataPool.instance.GetViewEventUnitClickedData(99999));
            });
            Assert.Contains("could not find unit: 99999", output);
        }

        [Fact]
        public void AG_75_OverlayCountsAsOpenWithNoMetaManager()
        {
            // With no MetaManager created in this run, the check reports an overlay as open.
            StartTests.Run(() => Assert.True(ViewUIUtil.IsHaveOverlayOpen()));
        }

        [Fact]
        public void AnOutfitBoxOpenedFromTheHudDrawsItsShardCountsByTheirWeights()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                // One small outfit key is granted so that the HUD button can open a box.
                context.Game.GrantLoot(LootChest.ChestLootboxKeyOutfitSmall(new IdleNum(1)));
                // With one key, the loot-box HUD's tap opens the box.
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<LootBoxHudButton>().button.onClick.Invoke();
                // Polls up to 10 frames until the box has built its roll table.
                for (int frame = 0; frame < 10 && context.Game.lootboxManager.lootRollTypes == null; frame++)
                    EngineLoop.RunFrame(0.1f);
                // The shard counts' table holds each count as often as its weight: 20 shards 3 times in 25.
                string table = context.Game.lootboxManager.lootRollTypes;
                // The table holds 25 entries in all, and the 'x' entry appears 3 times, matching
                // its weight.
                Assert.Equal(25, table.Length);
                Assert.Equal(3, table.Count(roll => roll == 'x'));
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_63_AutoDefinedRaceThemeNamesItsBundleAndHudIcon()
        {
            // No garden is started here; the controller derives its bundle and prefab names from
            // the event type.
            SkyAssetPrefab icon = LiveEventController.GetLiveEventController(LiveEventType.PastelGoth).GetHudIconPrefab();
            Assert.Equal("event/race/pastelgoth/prefabs", icon.prefabBundleName);
            Assert.Equal("RaceHudIcon_PastelGoth", icon.prefabAssetName);
        }
        [Fact]
        public void AG_64_LTECardCountFloorsAtZeroAndTemplateIdThrows()
        {
            LTEGardenGame game = new LTEGardenGame();
            List<int[]> changes = new List<int[]>();
            game.ModelEventLTECardCountChanged += data => changes.Add(new[] { data.oldCount, data.newCount });
            // The count goes up by 2, then down by 5, and is clamped at 0 rather than -3.
            game.ModifyLTECardCount("StaffA", 2);
            game.ModifyLTECardCount("StaffA", -5);
            Assert.Equal(0, game.lteCardsManager.GetCardById("StaffA").count);
            // The second change event reports the clamp: from 2 to 0.
            Assert.Equal(new[] { 2, 0 }, changes[1]);
            // The punk race type has no LTE garden template id, and the lookup throws.
            Assert.Throws<UnityException>(() => LiveEventTypeExtension.ToLTEGardenTemplateId(LiveEventType.RACE_PUNK));

            // The garden HUD shows the running live event's button; its tap opens the store at the live events tab.
            StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 8, 2);
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                // Visit count 3 and one 0.25 s frame let the running live event's button appear in
                // the HUD.
                context.Game.SetPlayerStat(PlayerStat.VisitCount, 3);
                EngineLoop.RunFrame(0.25f);
                // The button is found in the HUD's map by the live event's id.
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<LteHudButtons>().EventIdToButtons["RacePunk_2027"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                StoreView store = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreView>();
                Assert.Equal(StoreTabWidgetExt.OfferTypeToTabIndex(SkySpecialOfferType.LiveEvents), store.tabWidget.tabWidget.CurTabIndex);
            });
        }

        [Fact]
        public void PetTowerCloneKeepsRunApart()
        {
            PetTowerData run = new PetTowerData(20);
            PetTowerGridLineData line = new PetTowerGridLineData();
            line.Boxes.Add(new PetTowerGridItemData());
            run.Lines[0] = line;
            // A newly created box is a bomb by default.
            Assert.True(line.Boxes[0].IsBomb);
            PetTowerData copy = run.Clone();
            // Only the copy's box is marked picked, which reveals the copy's line.
            copy.Lines[0].Boxes[0].State = PetTowerGridItemData.States.PICKED;
            Assert.True(copy.Lines[0].IsRevealed);
            // The original's line stays unrevealed, so Clone copied the lines and boxes instead of
            // sharing them.
            Assert.False(run.Lines[0].IsRevealed);
        }

        [Fact]
        public void FestivalDefActiveIsTheOneRunningNow()
        {
            StartTests.Run(() =>
            {
                // Templates are registered directly, without starting the garden.
                GardenStartTemplates.Register();
                StartTests.SetClock(2027, 6, 2);
                Assert.Equal("FestPride_2027", FestivalDef.GetActive().id);
                // The previous year's pride festival is not active on this clock.
                Assert.False(FestivalDef.GetById("FestPride_2026").IsActive());
                // On the default test day no festival is active, which is why festival logic
                // elsewhere in this class takes its no-festival path under StartGarden.
                StartTests.SetClock(StartTests.GardenTestDay);
                Assert.Null(FestivalDef.GetActive());
            });
        }

        [Fact]
        public void RaceLeaderboardPredictsPlayerScoreAndReorders()
        {
            AuxRaceManager race = new AuxRaceManager
            {
                leaderboardEntries = new[] { new dbLeaderboardEntry<Avatar> { pid = "rival", score = 50 }, new dbLeaderboardEntry<Avatar> { pid = "me", score = 40 } }
            };
            // The player's predicted score is 40 + 15 = 55, which passes the rival's 50 and moves
            // the player to the top.
            race.ClientPredictLeaderboardScores("me", 15);
            Assert.Equal("me", race.leaderboardEntries[0].pid);
            Assert.Equal(55, race.GetLeaderboardEntry("me").aiScore);
            // The rival's predicted score stays at its stored 50.
            Assert.Equal(50, race.GetLeaderboardEntry("rival").aiScore);
        }

        /// <summary>
        /// Starts the garden with the Magic School event running, puts a Tome (tier 3) on the board as a
        /// bubble and as a plain item, and opens the merge event screen from the garden HUD's button.
        /// </summary>
        static UIMergeEventView OpenMergeScreen(out HouseGame house, out MergeItem bubble, out MergeItem item, int gardensPlayed = 0)
        {
            house = StartMergeEvent(gardensPlayed).Game;
            GardenGameManager manager = GameObject.Find("GardenGameManager").GetComponent<GardenGameManager>();
            MergeBoard board = house.mergeEventManager.board;
            bubble = house.MergeBoardCreateItem("MBItemMagicTome_03Template", new MergeSpawnContextBoard(board.FindClosestVacantLoc(house, new Vector2Int(0, 0))), MergeItemStatus.Bubble, false);
            item = house.MergeBoardCreateItem("MBItemMagicTome_03Template", new MergeSpawnContextBoard(board.FindClosestVacantLoc(house, new Vector2Int(0, 0))), MergeItemStatus.Default, false);
            manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<MergeHudButton>().button.onClick.Invoke();
            for (int frame = 0; frame < 5; frame++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            return MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIMergeEventView>();
        }

        [Fact]
        public void AG_65_SelectingABubbleShowsNoSellAndAPlainItemShowsSell()
        {
            StartTests.Run(() =>
            {
                UIMergeEventView mergeView = OpenMergeScreen(out HouseGame house, out MergeItem bubble, out MergeItem item);
                Assert.True(mergeView.IsInitialized);
                UIMergeItemContextButtonSell sell = mergeView.itemDescriptionView.contextButtons.OfType<UIMergeItemContextButtonSell>().Single();

                // Selecting the bubble hides sell and shows delete, because a bubble can only be
                // popped.
                mergeView.boardView.GetItemView(bubble.uuid).OnButtonPress();
                Assert.Equal(bubble.uuid, mergeView.boardView.SelectedItem);
                Assert.False(sell.gameObject.activeSelf);
                Assert.True(mergeView.itemDescriptionView.contextButtons.OfType<UIMergeItemContextButtonDelete>().Single().gameObject.activeSelf);

                mergeView.boardView.GetItemView(item.uuid).OnButtonPress();
                Assert.True(sell.gameObject.activeSelf);
                // A plain tier 3 Tome sells for 1 event coin.
                Assert.Equal("+1", sell.lootAmountText.text);
            });
        }

        [Fact]
        public void SellingTheSelectedItemTakesItOffTheBoardForItsValueInEventCurrency()
        {
            StartTests.Run(() =>
            {
                UIMergeEventView mergeView = OpenMergeScreen(out HouseGame house, out MergeItem bubble, out MergeItem item);
                double coins = (double)house.mergeEventManager.resourceManager.Get(SpecType.SpecType_Merge4);
                mergeView.boardView.GetItemView(item.uuid).OnButtonPress();
                // The sell button is tapped through its UI Button component on the item
                // description view.
                mergeView.itemDescriptionView.contextButtons.OfType<UIMergeItemContextButtonSell>().Single().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.Null(house.mergeEventManager.board.GetBoardItemByUuid(item.uuid));
                // The board view drops the item's view together with the model item.
                Assert.Null(mergeView.boardView.GetItemView(item.uuid));
                Assert.Equal(coins + 1, (double)house.mergeEventManager.resourceManager.Get(SpecType.SpecType_Merge4));
            });
        }

        [Fact]
        public void APetHudTapBeforePetsUnlockShowsTheUnlockTextAndOpensNoIncubator()
        {
            string output = StartTests.Run(() =>
            {
                // No chapter is set and no pet event clock is used, so pets stay locked.
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                PetHudButton petButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<PetHudButton>();

                petButton.button.onClick.Invoke();
                // A locked tap shows the unlock text and opens no incubator.
                Assert.True(MetaManager.instance.view.GetSubView<SystemTextSubView>().IsShowing());
                Assert.Null(MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIPetIncubatorView>());
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ThePetIntroPointsAtThePetHudButtonAndItsTapOpensTheIncubator()
        {
            string output = StartTests.Run(() =>
            {
                StartTests.SetClock(2027, 4, 2);
                GardenLogicContext context = StartTests.StartGardenAfterGuides().context;
                context.Game.SetPlayerStat(PlayerStat.MainChapter, 2);
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                // Runs 30 frames, closing any offer popup and advancing any speech, so the pet
                // intro reaches its step that points at the button.
                for (int frame = 0; frame < 30; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                        tutorial.SpeechDialog.MoveToNext();
                }
                PetHudButton petButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<PetHudButton>();
                // The tutorial's hand pointer targets the pet HUD button.
                Assert.Equal(petButton.button.gameObject, tutorial.HandPointerTarget.gameObject);

                petButton.button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                // The incubator opens in front after the tap, and the guide moves on to its next
                // line.
                Assert.IsType<UIPetIncubatorView>(MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay());
                Assert.Equal("Guide/PetEvent/B_Pet", tutorial.SpeechDialog.dialogText.text);
                // The intro leaves the player with 3 pet food.
                Assert.Equal(3, context.Game.petEventManager.resourceManager.Get(SpecType.PetFood).RoundToInt());
            });
            Assert.DoesNotContain("Exception", output);
        }
    }
}
