/*
 * Drives the garden game's yard, house, yard prestige and house challenge features through their
 * views, in xUnit facts. Most facts build their managers inside StartTests.Run and tap buttons by
 * invoking their onClick handlers. They advance time with EngineLoop.RunFrame, then check model
 * counters and view state, and the captured output must hold no "Exception". The static helpers
 * chain the common routes: StartGarden or RunGardenAt start a game, TapToEventTab reaches the
 * challenge tab, BuyDrawWithGemsBought pays for a prize draw after buying gems, and
 * BuyRequestDecor buys a request's decor. Frames are run after most taps, because the views open
 * their overlays and apply results in later frames.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.View;
using Miraren.AdorableGarden.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    /// <summary>
    /// Has no fields, so each fact starts its own managers. Facts share only static state, such as
    /// ClientConfig.config.abTestOverride and registered templates, and the facts that change those
    /// set them back.
    /// </summary>
    public class GardenYardTests
    {
        /// <summary>
        /// Builds a fresh game with its intro guides left to run, unlike
        /// StartTests.StartGardenAfterGuides. The house intro fact depends on that. The test day is
        /// fixed first, so the game starts on a known day.
        /// </summary>
        static GardenGameManager StartGarden()
        {
            StartTests.SetGardenTestDay();
            // The MetaManager object is made before the garden manager. The facts later reach
            // overlays, the sky scene and the tutorial through MetaManager.MetaView and
            // MetaManager.instance.
            new GameObject("MetaManager").AddComponent<MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            // One frame of a thirtieth of a second lets the new components start before the
            // manager is returned and its contexts are read.
            EngineLoop.RunFrame(1f / 30f);
            return manager;
        }

        /// <summary>
        /// Starts the garden after its guides, sets the server clock to the time and runs the test's part; the clock is
        /// restored after.
        /// </summary>
        static string RunGardenAt(System.DateTimeOffset now, System.Action<GardenGameManager> action)
        {
            // The string returned is the output StartTests.Run captured while the action ran.
            // Callers search it for "Exception" and, in some facts, for system text lines.
            return StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                // Set only once the garden has started. The action can move the clock again with
                // StartTests.SetClock, as the challenge facts do to step across a challenge's
                // submitEnd or past an event's end.
                StartTests.SetClock(now);
                action(manager);
            });
        }

        /// <summary>
        /// The second garden's player taps to the house and its Event tab, whose view is returned a second later (the
        /// store's popup offer, which that garden shows, closed).
        /// </summary>
        static UIHouseChallengeView TapToEventTab(GardenGameManager manager)
        {
            HouseLogicContext house = manager.houseContext;
            // Chapter 1 stands for the second garden. The Event tab, reached through the third
            // house category button, is unlocked there, so the chapter is set before any tap.
            house.Game.SetPlayerStat(PlayerStat.CurrentChapter, 1);
            manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>().button.onClick.Invoke();
            house.View.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>().houseButtons[2].button.onClick.Invoke();
            // Two half-second frames let the house view switch to the tab and let any store popup
            // open before the check below.
            EngineLoop.RunFrame(0.5f);
            EngineLoop.RunFrame(0.5f);
            // The null-conditional leaves things as they are when no store offer popup has opened,
            // so the helper also works when none shows.
            MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
            // The as cast gives null if the Event category's view is not a UIHouseChallengeView.
            return house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Event) as UIHouseChallengeView;
        }

        /// <summary>
        /// The player taps the open prize draw's buy: refused for the 230 gems the player lacks, it opens the store, where
        /// the pack of 255 gems is bought and the store closed; the buy tapped again goes through. The gems held before
        /// the second tap are returned.
        /// </summary>
        static double BuyDrawWithGemsBought(GardenGameManager manager)
        {
            UIChallengeGachaOpeningView drawView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChallengeGachaOpeningView>();
            // The first tap is made with too few gems. The purchase count stays 0 and the store
            // overlay opens instead, which is where the gem pack is then bought.
            drawView.buyButton.button.onClick.Invoke();
            Assert.Equal(0, manager.houseContext.Game.GetChallengeGachaPurchaseCount());
            Assert.NotNull(MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreView>());
            // Its result is what this helper returns. Example: if it returns 300 and the player
            // holds 70 after the second tap, the draw spent 230, which the draw fact checks.
            double gems = GardenMetaTests.BuyGems(manager.context, "PermanentGems_5");
            drawView.buyButton.button.onClick.Invoke();
            // One half-second frame lets the purchase apply before callers read the owned decor,
            // the closed draw view or the design screen's cells.
            EngineLoop.RunFrame(0.5f);
            return gems;
        }

        /// <summary>
        /// The player taps from the garden to the house, picks the request's card and buys each of the decor from its
        /// cell; the request's decor view is returned.
        /// </summary>
        internal static UIHouseRequestDecorSelectView BuyRequestDecor(GardenGameManager manager, HouseTemplate request, IEnumerable<StringIntPair> decors)
        {
            // Starts from the garden view; its HUD button switches to the house.
            manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>().button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // The cast throws if the Request category's view is of another type. The view stays
            // the same object across the taps below.
            UIHouseRequestView requestView = (UIHouseRequestView)manager.houseContext.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Request);
            // The request's room card is found by template id among the select widgets. Array.Find
            // returns null when the request is not offered, and the .selectButton access then
            // throws.
            System.Array.Find(requestView.anchorHouseSelectView.GetChild<UIHouseSelectView>().selectWidgets, widget => widget.HouseTemplateId == request.templateId).selectButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // Thirty frames of a tenth of a second, three seconds in all, give the chosen card
            // time to open the decor select view under anchorDecorSelectView.
            for (int frame = 0; frame < 30; frame++)
                EngineLoop.RunFrame(0.1f);
            UIHouseRequestDecorSelectView decorSelect = requestView.anchorDecorSelectView.GetChild<UIHouseRequestDecorSelectView>();
            // Each pair's key names a decor cell. One cell tap and one buy tap are made per pair,
            // and a frame after each lets the purchase land before the next cell is looked up.
            foreach (StringIntPair decor in decors)
            {
                System.Array.Find(decorSelect.slotWidget.scroller.GetComponentsInChildren<UIHouseDecorCell>(), cell => cell.TemplateId == decor.key).button.onClick.Invoke();
                decorSelect.BuyWidget.buyButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            }
            // Returned without the complete tap, so each caller decides how the request ends and
            // which ceremony follows.
            return decorSelect;
        }

        [Fact]
        public void AG_47_AVisitorTemplateInTheYardIsNotSpawnedAgainCarriedHoneyIsAddedToTheBoxAndATapOnTheShownBoxClaimsIt()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartGarden();
                YardLogicContext yard = manager.yardContext;
                Floor floor = manager.context.Game.floorManager.GetFloor("Carrot001CropTemplate");
                // The carrot floor gets level 0 and one Gardener001 as its staff. The yard's unit
                // controller then has one staff template that it may spawn as a visitor.
                floor.lvl = 0;
                floor.staffId = "Gardener001StaffUnitTemplate";
                floor.staffCount = 1;
                UnitsYardAISubController units = yard.Ai.GetAISubController<UnitsYardAISubController>();
                int mostGardeners = 0;
                float spawnTimerAfterFirst = -1f;
                // Forty quarter-second frames, ten seconds in all. The visitor spawn timer is
                // sampled on the first frame a gardener exists, and the peak count over all frames
                // shows whether that template was spawned a second time.
                for (int frame = 0; frame < 40; frame++)
                {
                    EngineLoop.RunFrame(0.25f);
                    int gardeners = yard.Game.unitsManager.units.Values.Count(unit => unit.templateId == floor.staffId);
                    if (gardeners > 0 && spawnTimerAfterFirst < 0f)
                    {
                        spawnTimerAfterFirst = units.nextVisitorSpawn;
                    }
                    mostGardeners = System.Math.Max(mostGardeners, gardeners);
                }
                // A peak of 1 means the gardener already in the yard kept its template from being
                // spawned again during the ten seconds.
                Assert.Equal(1, mostGardeners);
                // The timer read right after the first spawn lies between 1 and 4, so a next
                // visitor is scheduled rather than spawned in the same frame.
                Assert.InRange(spawnTimerAfterFirst, 1f, 4f);

                // The honey box starts at 10 and the carrier brings 3, so the box should read 13
                // once the carrier has dropped its load.
                yard.Game.UpdateItemBox(YardHouseStartTemplates.HONEY_BOX_ID, new IdleNum(10));
                // The carrier is made at the entrance placement with the dispatch AI id, which
                // ends with the box id. Its carry state is set right after creation, so it walks
                // in holding 3 honey.
                long carrierId = yard.Ai.CreateNewStaff("Gardener002StaffUnitTemplate", "PlacementEntrance", "AIDispatchDropHoney-" + YardHouseStartTemplates.HONEY_BOX_ID);
                yard.Game.unitsManager.Get(carrierId).SetUnitState(new UnitStateCarryHoney(new IdleNum(3)));
                // Stops as soon as the carrier's unit state is cleared, as the drop leaves it, or
                // after 200 tenth-second frames (20 seconds).
                for (int frame = 0; frame < 200 && yard.Game.unitsManager.Get(carrierId).unitState != null; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.Equal(13d, (double)yard.Game.GetItemBoxValue(YardHouseStartTemplates.HONEY_BOX_ID));

                // With the yard shown (as its intro guide shows it), a tap on its honey box claims the 13 honey it holds.
                manager.context.View.ViewEventGameViewStateChangeRequested(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.YardView));
                Assert.True(yard.View.IsViewDisplayed);
                // The start count is read from the yard's game, and the result below is read from
                // the garden's. The assert adds 13 to the one and compares it with the other.
                double honey = (double)yard.Game.GetResourceCount(SpecType.Honey);
                ItemBoxView boxView = yard.View.GetSubView<ItemsSubView>().GetItemBoxView(YardHouseStartTemplates.HONEY_BOX_ID);
                Assert.True(boxView.UiItemBoxView.gameObject.activeSelf);
                // The tap goes through the box's UI Button and its onClick, as a player's tap
                // would.
                boxView.UiItemBoxView.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(honey + 13, (double)manager.context.Game.GetResourceCount(SpecType.Honey));
                Assert.Equal(0d, (double)yard.Game.GetItemBoxValue(YardHouseStartTemplates.HONEY_BOX_ID));
                // Once emptied, the box's UI object is hidden.
                Assert.False(boxView.UiItemBoxView.gameObject.activeSelf);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_48_SlotsCostByTheirIndexAndTheTutorialStoneHouseCosts10Then20()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartGarden();
                YardLogicContext yard = manager.yardContext;
                global::Miraren.UI.UIObjectPool buttons = yard.View.GetSubView<YardSubView>().decorUpgradeButtonPool;
                // 10 honey is just the stone house's first, tutorial-priced tier. The second stone
                // house tap then finds none left and is refused.
                yard.Game.ModifyResourceCount(SpecType.Honey, new IdleNum(10));
                List<double> costs = new List<double>();
                // The yard's upgrade buttons, tapped: the stone house's second tier is refused with too little honey.
                foreach (string slotId in new[] { "StoneHouseDecorSlotTemplate", "StoneHouseDecorSlotTemplate", "StoneHouseDecorSlotTemplate", "FenceDecorSlotTemplate", "PondDecorSlotTemplate", "PondDecorSlotTemplate" })
                {
                    // Single throws when a slot has no active upgrade button or has two, so each
                    // slot here shows exactly one button.
                    DecorSlotUpgradeButton button = buttons.GetActiveObjects<DecorSlotUpgradeButton>().Single(offer => offer.DecorSlotId == slotId);
                    costs.Add((double)button.uiCost.Count);
                    // The sixth cost, the pond's next tier, is only recorded. With no honey left
                    // it is not tapped.
                    if (costs.Count < 6)
                    {
                        // The first pick ends only by its choice: a tap on the dimmed background leaves it open.
                        if (costs.Count == 1)
                            StartTests.TapDimmedBackground(button.button.onClick.Invoke);
                        else
                            button.button.onClick.Invoke();
                        EngineLoop.RunFrame(0.1f);
                        // Each tier bought offers its decor, with no close button, taken by its button.
                        DecorSlotSelectView pick = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<DecorSlotSelectView>();
                        // The ?? false lets a missing pick pass, as after the refused tap. A pick
                        // that is shown must hide its close button.
                        Assert.False(pick?.CloseButton.gameObject.activeSelf ?? false);
                        // With no pick open the null-conditional skips the take, so the refused
                        // pass buys and chooses nothing.
                        pick?.lootChoiceViews[0].takeButton.onClick.Invoke();
                    }
                    if (costs.Count == 2)
                    {
                        // The refused tap leaves the stone house at tier 0, the tier the first tap
                        // bought, and no alert is lit while honey is short.
                        Assert.Equal(0, yard.Game.decorSlotsManager.GetDecorSlotById(slotId).curTier);
                        Assert.False(button.anchorAlert.hasChild);
                        // Honey earned in the garden lights the button's alert.
                        yard.Game.gardenGame.ModifyResourceCount(SpecType.Honey, new IdleNum(120));
                        Assert.True(button.anchorAlert.hasChild);
                    }
                }
                // Stone house 10 at its tutorial price, then 20 twice because the first of those
                // was refused. Then the fence at 40, the pond at 60, and 200 for the pond's next
                // tier.
                Assert.Equal(new[] { 10d, 20d, 20d, 40d, 60d, 200d }, costs);
                Assert.Equal(0d, (double)yard.Game.GetResourceCount(SpecType.Honey));
                Assert.Equal(1, yard.Game.decorSlotsManager.GetDecorSlotById("StoneHouseDecorSlotTemplate").curTier);
                // The chosen tier of each slot, in DECOR_SLOT_IDS order. A slot the manager cannot
                // find reads -1 through the ?? fallback.
                Assert.Equal(new[] { 1, 0, -1, 0 }, YardHouseStartTemplates.DECOR_SLOT_IDS.Select(slotId => yard.Game.decorSlotsManager.GetDecorSlotById(slotId)?.choosenTier ?? -1));
                // The fence's view shows decor 0, the one the pick's first choice took.
                Assert.Equal("FenceDecorSlotTemplateDecor0", yard.View.GetSubView<YardSubView>().YardView.GetDecorSlotView("FenceDecorSlotTemplate").DisplayDecorId);
                // Back in the garden, its honey counter shows what the yard's spends left.
                yard.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToGardenHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.True(manager.context.View.IsViewDisplayed);
                // The garden's honey counter text is the formatted honey count, "0" once the yard
                // has spent it all.
                Assert.Equal("0", manager.context.View.GetSubView<ResourcesSubView>().GetResourceView(SpecType.Honey).resourceInfo.GetComponentInChildren<TMPro.TMP_Text>().text);
            });
            Assert.DoesNotContain("Exception", output);
            // Exactly one NotEnough system text is logged: the refused stone house tap.
            Assert.Single(output.Split('\n'), line => line.Contains("ShowSystemText") && line.Contains("NotEnough"));
        }
        [Fact]
        public void YardPrestigeHoldsLoadingPast2_5SecondsThenSwitchesToGarden()
        {
            // Start values the asserts would reject, so the fact also fails when the action never
            // reaches the reads.
            bool loadingAt2s = false, loadingAfter = true;
            SkyScene scene = SkyScene.Yard;
            StartTests.Run(() =>
            {
                new GameObject("MetaManager").AddComponent<MetaManager>();
                EngineLoop.RunFrame(0.5f);
                // The sky scene is set to the yard before the prestige manager is added, so the
                // manager starts from the yard scene.
                MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.Yard);
                new GameObject("YardPrestige").AddComponent<YardPrestigeGameManager>();
                // Four half-second frames after the manager is added, two seconds in all: the
                // scene is still loading.
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.RunFrame(0.5f);
                }
                loadingAt2s = MetaManager.instance.skySceneManager.isLoading;
                // Four more frames, four seconds in all: loading has ended and the garden is the
                // current scene. The 2.5 seconds in the fact's name lies between these two reads.
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.RunFrame(0.5f);
                }
                loadingAfter = MetaManager.instance.skySceneManager.isLoading;
                scene = MetaManager.instance.skySceneManager.curSkyScene;
            });
            Assert.True(loadingAt2s);
            Assert.False(loadingAfter);
            Assert.Equal(SkyScene.Garden, scene);
        }

        [Fact]
        public void HouseDecorIsFiledByTypeCountedAndRemovedById()
        {
            // Templates registered under throwaway ids. The rug is a Carpet and the paper a
            // Wallpaper, which GetFirstHouseDecorsByType finds under HouseDecorType.Wall below.
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "GYRug", decorType = HouseDecorType.Carpet });
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "GYPaper", decorType = HouseDecorType.Wallpaper });
            HouseManager houseManager = new HouseManager();
            House request = new House(HouseType.Request, "GYHouse");
            // Only the Request category holds a house, so the lookup of our house finds none and
            // returns null.
            houseManager.houseV2[HouseCategory.Request] = new System.Collections.Generic.List<House> { request };
            House house = houseManager.GetHouse(HouseType.Request);
            // Two rugs with instance ids 1 and 2 and one wallpaper with id 3, all at the origin
            // with unit scale.
            house.AddHouseDecor(new HouseDecor(1, "GYRug", Vector2.zero, Vector2.one, true, true));
            house.AddHouseDecor(new HouseDecor(2, "GYRug", Vector2.zero, Vector2.one, true, true));
            house.AddHouseDecor(new HouseDecor(3, "GYPaper", Vector2.zero, Vector2.one, false, false));
            house.RemoveHouseDecor(1);
            // Removing instance 1 leaves one rug. Flipping instance 2 negates its x scale, from 1
            // to -1.
            house.FlipHouseDecorInstance(2);

            Assert.Same(request, house);
            Assert.Null(houseManager.GetHouse(HouseType.Ours()));
            Assert.Equal(1, house.CountHouseDecor("GYRug"));
            Assert.Equal(3, house.GetFirstHouseDecorsByType(HouseDecorType.Wall).instanceId);
            Assert.Equal(-1f, house.GetHouseDecor(2).scale.x);
            // Owned count: 0 + 2 - 5 would be -3, but it reads 0 below, so the count is held at
            // zero.
            houseManager.ModifyDecorOwnedCount("GYRug", 2);
            houseManager.ModifyDecorOwnedCount("GYRug", -5);
            // Used counts are kept apart by the flag: 1 is added under true, and the count under
            // false stays 0.
            houseManager.ModifyDecorUsedCount("GYRug", 1, true);
            Assert.Equal(0, houseManager.GetHouseDecorOwnedCount("GYRug"));
            Assert.Equal(0, houseManager.GetHouseDecorUsedCount("GYRug", false));
            Assert.Equal(1, houseManager.GetHouseDecorUsedCount("GYRug", true));
            // Removes the two throwaway templates so later facts don't find them registered.
            StartTests.RemoveTemplates(typeof(HouseDecorTemplate), "GYRug", "GYPaper");
        }

        [Fact]
        public void AG_56_AVoteThanksPays3GemsDoubledWhenTheAdPlaysAndNotWhenCollectedOrNoAdFills()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartGarden();
                GardenLogicContext garden = manager.context;
                MailboxGardenAISubController mailbox = garden.Ai.GetAISubController<MailboxGardenAISubController>();
                // A cohort without cross promotion, which would stand in for an unfilled ad.
                global::Miraren.ClientConfig.config.abTestOverride = (int)global::Miraren.Util.Config.ConfigUtilExt.ABModes.Monetize2Control;
                // The AppLovin sub worker's ad list is reached through the ads sub manager, so
                // each ad's no-fill flag can be forced.
                List<global::Miraren.Ads.SkyAppLovinAd> ads = ((global::Miraren.Ads.SkyAdsApplovinSubWorker)MetaManager.instance.GetSubManager<global::Miraren.Ads.SkyAdsSubManager>().GetSubWorkerByType(typeof(global::Miraren.Ads.SkyAdsApplovinSubWorker))).skyAppLovinAds;
                List<double> paid = new List<double>();
                // Three rounds: an ad watch while no ad fills, an ad watch with the ad filled, and
                // a plain collect.
                foreach (bool isWatchAd in new[] { true, true, false })
                {
                    // No network fills the first ad; the others load again after their retry wait.
                    IronSource.Agent.NoFill = paid.Count == 0;
                    ads.ForEach(ad => ad.isNoFill = paid.Count == 0);
                    // Fifteen seconds of frames before each claim let the ads settle, long enough
                    // for the reloads after a no-fill.
                    for (int frame = 0; frame < 30; frame++)
                    {
                        EngineLoop.RunFrame(0.5f);
                    }
                    double gems = (double)garden.Game.GetResourceCount(SpecType.Gem);
                    // The same mail instance id 7 is added each round. The claim removes it, as
                    // the empty mailbox at the end confirms.
                    garden.Game.mailboxManager.mails.Add(new MailChallengeHouseVoted { instanceId = 7, eventId = "GYEvent", challengeHouseDefId = "GYChallenge" });
                    // ClaimMailbox runs as a coroutine on the garden view, and one frame later its
                    // CostConfirmDialog is open.
                    garden.View.StartCoroutine(mailbox.ClaimMailbox(garden, manager.houseContext, 7));
                    EngineLoop.RunFrame(0.5f);
                    CostConfirmDialog dialog = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<CostConfirmDialog>();
                    if (isWatchAd)
                    {
                        // The alternative cost button takes the ad route. The plain cost button
                        // below collects the base reward.
                        dialog.altCostButton.button.onClick.Invoke();
                    }
                    else
                    {
                        dialog.costButton.button.onClick.Invoke();
                    }
                    // For five seconds, a chest animation that is playing is skipped by its screen
                    // button, and a chest that is done is asked to close.
                    for (int frame = 0; frame < 10; frame++)
                    {
                        EngineLoop.RunFrame(0.5f);
                        UIChestOpeningView chestOpening = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChestOpeningView>();
                        if (chestOpening != null && chestOpening.IsPlaying)
                        {
                            chestOpening.transform.Find("ScreenButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        }
                        else
                        {
                            chestOpening?.RequestClose();
                        }
                    }
                    // The gems gained in this round: the count now less the count read before the
                    // mail was added.
                    paid.Add((double)garden.Game.GetResourceCount(SpecType.Gem) - gems);
                }
                global::Miraren.ClientConfig.config.abTestOverride = 0;
                // 3 gems when no ad fills, 6 when the ad plays, and 3 when collected without an
                // ad.
                Assert.Equal(new[] { 3d, 6d, 3d }, paid);
                Assert.Empty(garden.Game.mailboxManager.mails);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_56_TheVoteTapOffersPairsOfOtherPlayersHousesAndFiveTappedVotesAreCountedAndThanked()
        {
            // The sixth day of May's challenge, the last but one of its vote.
            string output = RunGardenAt(new System.DateTimeOffset(2025, 5, 6, 12, 0, 0, System.TimeSpan.Zero), manager =>
            {
                HouseLogicContext house = manager.houseContext;
                HouseChallengeEventDef challengeEvent = HouseChallengeEventDef.GetCurActive();
                // The player enters first: the draw bought in the design screen the enter tap opens, three of its decor
                // placed by their cells' and the edit's done taps, submitted, and the ceremony's reward claimed.
                UIHouseChallengeView challengeView = TapToEventTab(manager);
                challengeView.EventView.EnterWidget.enterButton.onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                UIChallengeDesignView designView = challengeView.DesignView;
                // Before the draw is bought the design list holds one draw cell; Single throws if
                // there are none or several.
                designView.scroller.GetComponentsInChildren<UIChallengeGachaCell>().Single().gachaInfo.openButton.onClick.Invoke();
                BuyDrawWithGemsBought(manager);
                for (int placed = 0; placed < 3; placed++)
                {
                    // The cells are looked up again on each pass, and First takes the first train
                    // decor cell still listed. The done tap then places it.
                    designView.scroller.GetComponentsInChildren<UIHouseDecorCell>().First(cell => cell.TemplateId.StartsWith("Train01Decor")).button.onClick.Invoke();
                    EngineLoop.RunFrame(0.5f);
                    designView.EditWidget.transform.Find("DoneButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(0.5f);
                }
                designView.submitPanel.transform.Find("SubmitButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // The submit tap opens a confirm dialog, whose accept sends the entry.
                MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<global::Miraren.UI.UIOverlayDialog>().dialog.acceptButton.onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChallengeSubmitCeremony>().rewardPanel.transform.Find("ClaimButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // Claiming runs over the frames. Any chest shown is closed, and the loop ends once
                // the garden's mailbox is empty or after ten frames.
                for (int frame = 0; frame < 10 && manager.context.Game.mailboxManager.mails.Count > 0; frame++)
                {
                    EngineLoop.RunFrame(0.5f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChestOpeningView>()?.closeButton.onClick.Invoke();
                }
                // The Event tab's vote panel, tapped, opens the vote with a pair of other players' entries for each of
                // the day's five votes.
                UIChallengeVoteStartWidget voteStart = challengeView.EventView.VoteStartWidget;
                voteStart.votePanel.transform.Find("VoteButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                UIChallengeVoteView voteView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChallengeVoteView>();
                Assert.True(voteView.votingPanel.activeSelf);
                // Ten options make the five pairs. Each option holds three placed decor, like the
                // player's own entry.
                Assert.Equal(10, voteView.VoteOptions.Length);
                Assert.All(voteView.VoteOptions, option => Assert.Equal(3, option.house.decorsInUse.Values.Sum(decors => decors.Count)));
                // Each pair is voted by a house's tap, its reveal skipped by the screen tap.
                for (int pair = 0; pair < 5; pair++)
                {
                    // The counter reads 1/5 before the first pair and 5/5 before the last.
                    Assert.Equal((pair + 1) + "/5", voteView.voteCountText.text);
                    // The two houses of a pair belong to different players.
                    Assert.NotEqual(voteView.houseWidget1.VoteOption.pid, voteView.houseWidget2.VoteOption.pid);
                    voteView.houseWidget1.button.onClick.Invoke();
                    EngineLoop.RunFrame(0.5f);
                    voteView.screenButton.onClick.Invoke();
                    EngineLoop.RunFrame(0.5f);
                }
                // The votes are spent, the next vote waits for the next day, and the thanks is mailed to the garden,
                // whose mail guide asks to collect it: 3 gems.
                Assert.Equal(0, house.Game.GetChallengeHouseNumVotesLeft());
                // A next-vote time above 0 means the next vote is scheduled rather than open.
                Assert.True(house.Game.GetChallengeHouseNextVoteAt() > 0);
                Assert.Single(manager.context.Game.mailboxManager.mails.OfType<MailChallengeHouseVoted>(), mail => mail.eventId == challengeEvent.id);
                double gems = (double)manager.context.Game.GetResourceCount(SpecType.Gem);
                // One frame lets the mail guide open the thanks' cost dialog. Its plain cost
                // button collects the gems without an ad.
                EngineLoop.RunFrame(0.5f);
                MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<CostConfirmDialog>().costButton.button.onClick.Invoke();
                for (int frame = 0; frame < 10 && manager.context.Game.mailboxManager.mails.Count > 0; frame++)
                {
                    EngineLoop.RunFrame(0.5f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChestOpeningView>()?.closeButton.onClick.Invoke();
                }
                Assert.Empty(manager.context.Game.mailboxManager.mails);
                Assert.Equal(gems + 3, (double)manager.context.Game.GetResourceCount(SpecType.Gem));

                // Past the event's end the entry is claimed: its result mail is claimed by the garden's mail guide,
                // whose result screen shows the rating the other players' votes gave; a tap skips its count-up, the
                // next closes it, and the garden is paid 20 gems from 4 stars and 50 more at 5.
                gems = (double)manager.context.Game.GetResourceCount(SpecType.Gem);
                // The clock moves two days on, past the event's end. Frames then run until the
                // result view opens or ten frames pass.
                StartTests.SetClock(new System.DateTimeOffset(2025, 5, 8, 12, 0, 0, System.TimeSpan.Zero));
                UIChallengeResultView resultView = null;
                for (int frame = 0; frame < 10 && resultView == null; frame++)
                {
                    EngineLoop.RunFrame(0.5f);
                    resultView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChallengeResultView>();
                }
                // The entry is found among the challenge managers kept for other events, by this
                // event's id. Single throws unless exactly one manager and one house match.
                ChallengeHouse entry = house.Game.auxChallengeHouseManagers.Single(held => held.challengeId == challengeEvent.id).houses.Values.Single();
                Assert.Equal(ChallengeHouseStatus.Completed, entry.status);
                float rating = entry.normalizedRating;
                // The first screen tap skips the count-up, and two frames let the rating text
                // settle. The second tap closes the view.
                resultView.screenButton.onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                EngineLoop.RunFrame(0.5f);
                Assert.Equal(ViewChallengeUtil.GetRatingText(rating), resultView.ratingText.text);
                // The reward panel is shown only from 4 stars.
                Assert.Equal(rating >= 4, resultView.rewardPanel.activeSelf);
                resultView.screenButton.onClick.Invoke();
                Assert.False(resultView.IsOpen);
                for (int frame = 0; frame < 10 && manager.context.Game.mailboxManager.mails.Count > 0; frame++)
                {
                    EngineLoop.RunFrame(0.5f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChestOpeningView>()?.closeButton.onClick.Invoke();
                }
                Assert.Empty(manager.context.Game.mailboxManager.mails);
                // Worked: a rating of 4.3 pays 20, 5 pays 70, and 3.9 pays nothing.
                Assert.Equal(gems + (rating >= 4 ? 20 : 0) + (rating >= 5 ? 50 : 0), (double)manager.context.Game.GetResourceCount(SpecType.Gem));
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_57_TheDrawRollsFourTaggedDecorAllowsThreeAdRerollsAndOneBuy()
        {
            // May's challenge, in its first day: the train tag's.
            string output = RunGardenAt(new System.DateTimeOffset(2025, 5, 1, 12, 0, 0, System.TimeSpan.Zero), manager =>
            {
                HouseLogicContext house = manager.houseContext;
                OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();

                // The house's Event tab, unlocked in the second garden, shows the draw widget; its open button rolls
                // four train decor.
                UIHouseChallengeView challengeView = TapToEventTab(manager);
                Assert.Equal(HouseCategory.Event, house.View.CurHouseCategory);
                UIChallengeEventView eventView = challengeView.EventView;
                // The open tap rolls at once: the rolled result is read with no frame run.
                eventView.GachaWidget.openButton.onClick.Invoke();
                UIChallengeGachaOpeningView drawView = overlays.GetOpenedOverlay<UIChallengeGachaOpeningView>();
                Assert.Equal(4, house.Game.GetChallengeGachaRolledResult().Length);
                Assert.All(house.Game.GetChallengeGachaRolledResult(), item => Assert.StartsWith("Train01Decor", item.dropType));

                // Three rerolls for an ad, each showing new items, then the reroll button is disabled.
                for (int reroll = 0; reroll < 3; reroll++)
                {
                    // NotSame compares references, so each reroll must store a new result array,
                    // whatever items that array holds.
                    LootChest[] before = house.Game.GetChallengeGachaRolledResult();
                    drawView.rerollButton.button.onClick.Invoke();
                    // Five seconds of frames per reroll give the ad-paid reroll time to finish.
                    for (int frame = 0; frame < 10; frame++)
                    {
                        EngineLoop.RunFrame(0.5f);
                    }
                    Assert.NotSame(before, house.Game.GetChallengeGachaRolledResult());
                }
                // The store data counts the three rerolls, and at three the reroll button is
                // disabled.
                Assert.Equal(3, house.Game.storeManager.challengeHStoreData.reRollTimes);
                Assert.Equal(global::Miraren.UI.ButtonState.Disabled, drawView.rerollButton.button.buttonState);

                // Without the gems the buy is refused (the store opens), then with the gems bought there it goes through:
                // the decor are granted, the draw closes and the widget leaves the Event tab.
                double gems = BuyDrawWithGemsBought(manager);
                Assert.Equal(1, house.Game.GetChallengeGachaPurchaseCount());
                // 230 gems are paid from the count held before the second buy tap.
                Assert.Equal(gems - 230, (double)house.Game.GetResourceCount(SpecType.Gem));
                // Summed over Train01Decor0 to Train01Decor5, so four decor are counted even if
                // one template was drawn twice.
                Assert.Equal(4, Enumerable.Range(0, 6).Sum(i => house.Game.houseManager.GetHouseDecorOwnedCount("Train01Decor" + i)));
                Assert.False(drawView.IsOpen);
                Assert.Null(eventView.GachaWidget);

                // The drawn decor are listed, tagged, in the design screen its enter tap opens, and in our houses' list.
                string[] drawn = Enumerable.Range(0, 6).Select(i => "Train01Decor" + i).Where(id => house.Game.houseManager.GetHouseDecorOwnedCount(id) > 0).ToArray();
                eventView.EnterWidget.enterButton.onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                UIHouseDecorCell[] designCells = challengeView.DesignView.scroller.GetComponentsInChildren<UIHouseDecorCell>();
                // Only design cells with drawn ids are compared, so other cells in the list are
                // ignored.
                Assert.Equal(drawn, designCells.Select(cell => cell.TemplateId).Where(drawn.Contains).OrderBy(id => id));
                Assert.All(designCells.Where(cell => drawn.Contains(cell.TemplateId)), cell => Assert.NotNull(cell.anchorAlert.GetComponentInChildren<UIHouseDecorTag>()));
                // A completed request unlocks our house, which the Ours tab tapped next depends
                // on.
                house.Game.houseManager.AddCompletedHouseId("AptPinkHouseTemplate");
                house.View.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>().houseButtons.Single(button => button.category == HouseCategory.Ours).button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                UIHouseOursView oursView = house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Ours) as UIHouseOursView;
                Assert.Contains(oursView.scroller.GetActiveCells().OfType<UIHouseDecorCell>(), cell => drawn.Contains(cell.TemplateId));
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_49_ThePrestigeButtonIsDisabledUntilEverySlotIsAtItsTopTierThenItsPrestigeRenovatesAndPaysBackInTheGarden()
        {
            string output = StartTests.Run(() =>
            {
                YardLogicContext yard = StartGarden().yardContext;
                YardPrestigeHudButton hudButton = yard.View.GetSubView<HeadsUpDisplaySubView>().GetButton<YardPrestigeHudButton>();
                global::Miraren.UI.UIObjectPool buttons = yard.View.GetSubView<YardSubView>().decorUpgradeButtonPool;
                List<bool> isEnabled = new List<bool>(), hudCanPrestige = new List<bool>();
                yard.Game.ModifyResourceCount(SpecType.Honey, new IdleNum(1000));
                // Eight rounds. Each opens the prestige view and records its button state, closes
                // the view, taps the first active upgrade button and takes the pick's first
                // choice.
                for (int purchase = 0; purchase < 8; purchase++)
                {
                    hudButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    YardPrestigeView prestigeView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<YardPrestigeView>();
                    isEnabled.Add(prestigeView.prestigeButton.buttonState != global::Miraren.UI.ButtonState.DISABLED);
                    prestigeView.RequestClose();
                    // GetActiveObject(0) takes whichever slot button comes first, so the rounds go
                    // on upgrading until no button is left.
                    buttons.GetActiveObject<DecorSlotUpgradeButton>(0).button.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<DecorSlotSelectView>().lootChoiceViews[0].takeButton.onClick.Invoke();
                    // Read after the choice is taken, so the eighth entry reflects the last tier
                    // chosen.
                    hudCanPrestige.Add(hudButton.anchorCanPrestige.hasChild);
                }
                hudButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                isEnabled.Add(MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<YardPrestigeView>().prestigeButton.buttonState != global::Miraren.UI.ButtonState.DISABLED);
                // Disabled on all eight looks taken before an upgrade and enabled on the ninth,
                // after the last: eight chosen tiers make the yard full.
                Assert.Equal(new[] { false, false, false, false, false, false, false, false, true }, isEnabled);
                Assert.Equal(new[] { false, false, false, false, false, false, false, true }, hudCanPrestige);
                // A full yard offers no upgrade buttons.
                Assert.Empty(buttons.GetActiveObjects<DecorSlotUpgradeButton>());

                double gems = (double)yard.Game.GetResourceCount(SpecType.Gem);
                MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<YardPrestigeView>().prestigeButton.onClick.Invoke();
                YardPrestigeCeremonyView ceremony = null;
                // Up to six seconds of frames until the ceremony opens. By then the scene has
                // switched to the garden and loading has ended.
                for (int frame = 0; frame < 60 && ceremony == null; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    ceremony = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<YardPrestigeCeremonyView>();
                }
                Assert.Equal(SkyScene.Garden, MetaManager.instance.skySceneManager.curSkyScene);
                Assert.False(MetaManager.instance.skySceneManager.isLoading);
                ceremony.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                for (int frame = 0; frame < 10; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                // The confirm pays 40 gems and clears the cached prestige reward, and the prestige
                // view is gone.
                Assert.Equal(gems + 40, (double)yard.Game.GetResourceCount(SpecType.Gem));
                Assert.Null(yard.Game.GetPrestigeRewardCache());
                Assert.Null(MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<YardPrestigeView>());

                // The yard is renovated to level 1: its slots unbought, the stone house at its level-1 price (no
                // tutorial price), and its prestige can't be paid again.
                Assert.Equal(1, yard.Game.yardLvl);
                Assert.All(YardHouseStartTemplates.DECOR_SLOT_IDS, slotId => Assert.Equal(-1, yard.Game.decorSlotsManager.GetDecorSlotById(slotId).curTier));
                Assert.False(hudButton.anchorCanPrestige.hasChild);
                double honey = (double)yard.Game.GetResourceCount(SpecType.Honey);
                buttons.GetActiveObjects<DecorSlotUpgradeButton>().Single(button => button.DecorSlotId == "StoneHouseDecorSlotTemplate").button.onClick.Invoke();
                // 40 honey at level 1, where level 0 asked the tutorial price of 10.
                Assert.Equal(honey - 40, (double)yard.Game.GetResourceCount(SpecType.Honey));
                hudButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                YardPrestigeView againView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<YardPrestigeView>();
                // A pointer click on the Button component, the way a player's tap arrives, instead
                // of an onClick invoke. It must leave the button disabled and pay nothing more.
                againView.prestigeButton.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(global::Miraren.UI.ButtonState.DISABLED, againView.prestigeButton.buttonState);
                // Still 40 above the start: no second payout.
                Assert.Equal(gems + 40, (double)yard.Game.GetResourceCount(SpecType.Gem));
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_49_ThePrestigeButtonStaysDisabledWhileTheLastTiersDecorIsUnchosen()
        {
            string output = StartTests.Run(() =>
            {
                YardLogicContext yard = StartGarden().yardContext;
                YardPrestigeHudButton hudButton = yard.View.GetSubView<HeadsUpDisplaySubView>().GetButton<YardPrestigeHudButton>();
                global::Miraren.UI.UIObjectPool buttons = yard.View.GetSubView<YardSubView>().decorUpgradeButtonPool;
                yard.Game.ModifyResourceCount(SpecType.Honey, new IdleNum(1000));
                for (int purchase = 0; purchase < 8; purchase++)
                {
                    buttons.GetActiveObject<DecorSlotUpgradeButton>(0).button.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                    // The eighth tier is bought, but its decor pick is left open and unchosen.
                    if (purchase < 7)
                        MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<DecorSlotSelectView>().lootChoiceViews[0].takeButton.onClick.Invoke();
                }
                // Fully upgraded by tiers, yet with the last choice missing there is no alert and
                // the prestige button is disabled.
                Assert.True(yard.Game.IsYardFullyUpgraded());
                Assert.False(hudButton.anchorCanPrestige.hasChild);
                hudButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.Equal(global::Miraren.UI.ButtonState.DISABLED, MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<YardPrestigeView>().prestigeButton.buttonState);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_48_ADecorPickInitializedAgainRaisesOneSelection()
        {
            string output = StartTests.Run(() =>
            {
                YardLogicContext yard = StartGarden().yardContext;
                yard.Game.ModifyResourceCount(SpecType.Honey, new IdleNum(1000));
                yard.View.GetSubView<YardSubView>().decorUpgradeButtonPool.GetActiveObject<DecorSlotUpgradeButton>(0).button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                DecorSlotSelectView selectView = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<DecorSlotSelectView>();
                // Initialize runs a second time on the open pick, with the slot's secondary
                // choices. The selection counter is attached only after that.
                selectView.Initialize(yard.Game, yard.View, selectView.DecorSlotId, yard.Ai.GetAISubController<DecorSlotAISubController>().GetSecondaryChoices(selectView.DecorSlotId));
                int selections = 0;
                yard.View.ViewEventDecorSlotChoiceSelected += eventData => selections++;
                selectView.lootChoiceViews[0].takeButton.onClick.Invoke();
                // One take raises one selection event, not one for each Initialize call.
                Assert.Equal(1, selections);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_51_TappedThroughARequestOfTwelveDecorAllPlacedPays40And10AndOneOfTwoPlacedPays30And5()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                HouseLogicContext house = manager.houseContext;
                HouseTemplate pink = HouseTemplate.GetById("AptPinkHouseTemplate"), blue = HouseTemplate.GetById("AptBlueHouseTemplate");
                // The decor priced in honey are bought with the quests' honey.
                GardenPlayTests.PlayQuestsForHoney(manager.context, 100, "Carrot001CropTemplate", "Tomato001CropTemplate");
                house.Game.ModifyResourceCount(SpecType.HOUSE_IDEA, new IdleNum(30), global::Miraren.Analytics.AnalyticsSource.LOOTBOX);
                manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                UIHouseRequestView requestView = (UIHouseRequestView)house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Request);
                List<double> paid = new List<double>();
                foreach (HouseTemplate request in new[] { blue, pink })
                {
                    // Blue first, then pink. Each room card is found by template id among the
                    // select widgets.
                    UIHouseSelectWidget roomCard = System.Array.Find(requestView.anchorHouseSelectView.GetChild<UIHouseSelectView>().selectWidgets, widget => widget.HouseTemplateId == request.templateId);
                    roomCard.selectButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    for (int frame = 0; frame < 30; frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                    UIHouseRequestDecorSelectView decorSelect = requestView.anchorDecorSelectView.GetChild<UIHouseRequestDecorSelectView>();
                    // Pink buys every decor its request lists, and blue buys only the first, which
                    // leaves its request partly done.
                    foreach (StringIntPair decor in request == pink ? pink.decorCount : blue.decorCount.Take(1))
                    {
                        System.Array.Find(decorSelect.slotWidget.scroller.GetComponentsInChildren<UIHouseDecorCell>(), cell => cell.TemplateId == decor.key).button.onClick.Invoke();
                        decorSelect.BuyWidget.buyButton.onClick.Invoke();
                        EngineLoop.RunFrame(0.1f);
                    }
                    // Gems are read right before the complete tap, so the difference is that
                    // request's payout.
                    double gems = (double)house.Game.GetResourceCount(SpecType.Gem);
                    decorSelect.completeButton.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                    HouseCompleteConfirmDialog confirm = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<HouseCompleteConfirmDialog>();
                    // Only the partly done blue request asks for confirmation; the full pink one
                    // goes straight to its ceremony.
                    Assert.Equal(request == blue, confirm != null);
                    confirm?.transform.Find("ConfirmButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<HouseCompleteCeremony>().transform.Find("ClaimButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    for (int frame = 0; frame < 30; frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                    paid.Add((double)house.Game.GetResourceCount(SpecType.Gem) - gems);
                }
                // Blue with one of its two decor placed pays 35 (30 and 5); pink with all placed
                // pays 50 (40 and 10).
                Assert.Equal(new[] { 35d, 50d }, paid);
                // With both requests done there is no current request house, and the room cards
                // are shown again.
                Assert.Null(house.Game.houseManager.GetHouse(HouseType.Request));
                Assert.NotNull(requestView.anchorHouseSelectView.GetChild<UIHouseSelectView>());
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_54_ThirdFinishedAdUnlocksTheVoucherDecorGrantsHeartsAndResetsTheCount()
        {
            // A cohort where the daily decor shop is off.
            global::Miraren.ClientConfig.config.abTestOverride = (int)global::Miraren.Util.Config.ConfigUtilExt.ABModes.October2026Control;
            string output;
            try
            {
                output = StartTests.Run(() =>
                {
                    GardenGameManager manager = StartTests.StartGardenAfterGuides();
                    GardenGame game = manager.context.Game;
                    OverlaySubView overlays = MetaManager.MetaView.GetSubView<OverlaySubView>();
                    Assert.False(DailyDecorShopController.IsDecorShopEnabled());
                    // The garden play and ten seconds of frames at thirty a second bring up the
                    // store offer popup. RequestClose throws if it did not open.
                    GardenPlayTests.PlayGardensThrough(manager.context, 1);
                    for (int frame = 0; frame < 300; frame++)
                    {
                        EngineLoop.RunFrame(1f / 30f);
                    }
                    overlays.GetOpenedOverlay<StoreOfferPopupView>().RequestClose();

                    // With a house complete, the store's house tab shows the decor catalog (the daily decor shop is off).
                    manager.houseContext.Game.houseManager.AddCompletedHouseId("AptBlueHouseTemplate");
                    manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<StoreHudButton>().button.onClick.Invoke();
                    StoreView store = overlays.GetOpenedOverlay<StoreView>();
                    // The house offer type is mapped to its tab index and that toggle's button is
                    // tapped. The page is then fetched and cast to StoreTabSubWidgetHouse.
                    store.tabWidget.tabWidget.GetTabToggle(StoreTabWidgetExt.OfferTypeToTabIndex(global::Miraren.SkyStore.SkySpecialOfferType.house)).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    StoreTabSubWidgetHouse page = (StoreTabSubWidgetHouse)store.tabWidget.GetTab(global::Miraren.SkyStore.SkySpecialOfferType.house);
                    Assert.True(page.decorCatalogRoot.activeInHierarchy);
                    string lamp = YardHouseStartTemplates.AD_LAMP_ID;
                    // Taps the lamp's catalog cell and the confirm's buy, reads the system text at
                    // once before any frame, then closes the confirm if it is still open.
                    string BuyLamp()
                    {
                        page.GetComponentsInChildren<StoreHouseDecorCell>().Single(cell => cell.TemplateId == lamp).GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
                        // Here onClick is called directly as a delegate, not through a
                        // UnityEvent's Invoke.
                        overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                        string systemText = MetaManager.instance.view.GetSubView<SystemTextSubView>().text;
                        for (int frame = 0; frame < 10; frame++)
                        {
                            EngineLoop.RunFrame(0.5f);
                        }
                        overlays.GetOpenedOverlay<StoreBuyConfirmDialog>()?.CloseButton.onClick.Invoke();
                        return systemText;
                    }

                    // Without its 3 vouchers the lamp is refused; a voucher offer of the tab brings them, shown by its counter.
                    Assert.Equal("Common/NotEnough", BuyLamp());
                    Assert.Equal(0, game.houseManager.GetUnlockDecorWatchAdCount(lamp));
                    page.voucherCellPool.GetActiveObjects<StoreItemCell>().Single(cell => cell.Offer.id == "DailyVouchersAds").purchaseButton.onClick.Invoke();
                    overlays.GetOpenedOverlay<StoreBuyConfirmDialog>().buyButton.onClick();
                    EngineLoop.RunFrame(0.5f);
                    overlays.GetOpenedOverlay<UIChestOpeningView>().closeButton.onClick.Invoke();
                    // The voucher offer's chest is closed, and the page's voucher counter reads
                    // 15.
                    Assert.Equal("15", page.resourceView.GetComponentInChildren<UIResourceInfoCount>().text.text);

                    double hearts = (double)game.GetResourceCount(SpecType.Heart);
                    List<int> watched = new List<int>(), owned = new List<int>();
                    // Each buy with vouchers counts one watched ad. The third unlocks the lamp,
                    // owning one copy and resetting the count: 1, 2, 0 watched and 0, 0, 1 owned.
                    for (int ad = 0; ad < 3; ad++)
                    {
                        BuyLamp();
                        watched.Add(game.houseManager.GetUnlockDecorWatchAdCount(lamp));
                        owned.Add(game.houseManager.GetHouseDecorOwnedCount(lamp));
                    }
                    Assert.Equal(new[] { 1, 2, 0 }, watched);
                    Assert.Equal(new[] { 0, 0, 1 }, owned);
                    // The unlock also pays 5 hearts.
                    Assert.Equal(hearts + 5, (double)game.GetResourceCount(SpecType.Heart));
                    store.CloseButton.onClick.Invoke();
                    Assert.False(store.IsOpen);
                });
            }
            finally
            {
                global::Miraren.ClientConfig.config.abTestOverride = 0;
            }
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_46_TheHouseIntroShowsOurHouseAndTopsTheIdeasUpTo30()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartGarden();
                HouseLogicContext house = manager.houseContext;
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                // Six seconds of frames, advancing each speech shown, carry the intro from the
                // garden into the house.
                for (int frame = 0; frame < 60; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                    {
                        tutorial.SpeechDialog.MoveToNext();
                    }
                }
                // The house view has replaced the garden's and shows our house Ours(0), with the
                // ideas topped up to 30.
                Assert.True(house.View.IsViewDisplayed && !manager.context.View.IsViewDisplayed);
                Assert.Equal(HouseType.Ours(0), house.View.GetHouseType());
                Assert.Equal(30d, (double)house.Game.GetResourceCount(SpecType.HOUSE_IDEA));
                // houseButtons[0] switches to the Request category, where the intro asks which
                // room.
                house.View.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>().houseButtons[0].button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(HouseCategory.Request, house.View.CurHouseCategory);
                Assert.Equal("Guide/HouseIntro/D_WhichRoom", tutorial.SpeechDialog.dialogText.text);
                tutorial.SpeechDialog.MoveToNext();
                UIHouseRequestView requestView = (UIHouseRequestView)house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Request);
                UIHouseSelectWidget roomCard = requestView.anchorHouseSelectView.GetChild<UIHouseSelectView>().selectWidgets[0];
                roomCard.selectButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                // The hand points at the two decor the intro buys with those ideas: each one's cell, then its buy button.
                for (int frame = 0; frame < 60 && tutorial.SpeechDialog.dialogText.text != "Guide/HouseIntro/F_LoveIt"; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    if (tutorial.IsHandDisplayed())
                        tutorial.HandPointerTarget.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    else if (tutorial.SpeechDialog.dialogText.text == "Guide/HouseIntro/E_Charming")
                        tutorial.SpeechDialog.MoveToNext();
                }
                Assert.Equal(roomCard.HouseTemplateId, house.Game.houseManager.GetHouse(HouseType.Request).houseTemplateId);
                // 30 ideas less the two decor bought leaves 10, so the two cost 20 between them.
                Assert.Equal(10d, (double)house.Game.GetResourceCount(SpecType.HOUSE_IDEA));
                Assert.Equal("Guide/HouseIntro/F_LoveIt", tutorial.SpeechDialog.dialogText.text);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_46_OurHouseIntroFollowsTheFirstFinishedRequestToItsBedPlacedByTheEditsDone()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                // Removing the guide id makes the Our House intro run again, after
                // StartGardenAfterGuides had completed it.
                manager.context.Game.guideManager.completedGuideIds.Remove(GuideAIOurHouseTutorialSubController.TUTORIAL_ID);
                HouseLogicContext house = manager.houseContext;
                HouseTemplate pink = HouseTemplate.GetById("AptPinkHouseTemplate");
                // The quests' honey buys the request's decor priced in honey.
                GardenPlayTests.PlayQuestsForHoney(manager.context, 100, "Carrot001CropTemplate", "Tomato001CropTemplate");
                // 20 ideas, with the quest honey, pay for every decor the pink request lists.
                house.Game.ModifyResourceCount(SpecType.HOUSE_IDEA, new IdleNum(20), global::Miraren.Analytics.AnalyticsSource.LOOTBOX);
                // The player finishes the pink apartment's request: each decor bought from its cell, then the complete and claim taps.
                UIHouseRequestDecorSelectView decorSelect = BuyRequestDecor(manager, pink, pink.decorCount);
                decorSelect.completeButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<HouseCompleteCeremony>().transform.Find("ClaimButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

                // The request's hearts first raise the heart level, whose screen is closed (and the gardener choice it brings
                // the quests' floors ends by its free pick); then the Our House intro talks, points at our house's button and
                // at the bed the request left spare; the edit's done ends it.
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                List<string> tapped = new List<string>();
                // Up to ten seconds of frames until the F_Drag speech. Speeches are advanced, hand
                // targets are recorded and tapped, and otherwise a heart level screen is closed or
                // a gardener choice's first free option is taken.
                for (int frame = 0; frame < 100 && tutorial.SpeechDialog?.dialogText.text != "Guide/OurHouse/F_Drag"; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                        tutorial.SpeechDialog.MoveToNext();
                    else if (tutorial.IsHandDisplayed())
                    {
                        UnityEngine.UI.Button target = tutorial.HandPointerTarget.GetComponent<UnityEngine.UI.Button>();
                        // A cell's template id is recorded when the target sits in a decor cell,
                        // and the button's name otherwise.
                        tapped.Add(target.GetComponentInParent<UIHouseDecorCell>()?.TemplateId ?? target.name);
                        target.onClick.Invoke();
                    }
                    else
                    {
                        (MetaManager.MetaView.GetSubView<OverlaySubView>().GetFrontOverlay() as HeartLvlView)?.CloseButton.onClick.Invoke();
                        (MetaManager.MetaView.GetSubView<OverlaySubView>().GetFrontOverlay() as GardenerLootChoiceSelectView)?.lootChoiceViews[0].freeButtonPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    }
                }
                // The last hand pointed at the pink bed, the decor the request left spare.
                Assert.Equal("BedPinkFItemHDecorTemplate", tapped.Last());
                tutorial.SpeechDialog.MoveToNext();
                EngineLoop.RunFrame(0.1f);
                ((UIHouseOursView)house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Ours)).EditWidget.transform.Find("DoneButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                for (int frame = 0; frame < 20; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                        tutorial.SpeechDialog.MoveToNext();
                }
                Assert.Contains(GuideAIOurHouseTutorialSubController.TUTORIAL_ID, manager.context.Game.guideManager.completedGuideIds);
                // One pink bed is in use.
                Assert.Equal(1, house.Game.houseManager.GetHouseDecorUsedCount("BedPinkFItemHDecorTemplate"));
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_50_AChallengeHouseSpawnsOnlyItsReadyTagsUnitAndOtherHousesSpawnAllTheirUnits()
        {
            // June's challenge: the sky tag's, the challenge house's second.
            string output = RunGardenAt(new System.DateTimeOffset(2025, 6, 1, 12, 0, 0, System.TimeSpan.Zero), manager =>
            {
                HouseLogicContext house = manager.houseContext;
                // The player has played the garden's first quest, whose honey buys a decor below.
                GardenPlayTests.PlayQuestsForHoney(manager.context, 10, "Carrot001CropTemplate", "Tomato001CropTemplate");
                double honey = (double)manager.context.Game.GetResourceCount(SpecType.Honey);
                manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>().button.onClick.Invoke();
                Assert.True(house.View.IsViewDisplayed && !manager.context.View.IsViewDisplayed);

                // Requests are generated before the pink house is chosen. The event house is then
                // set to the challenge house id and displayed.
                house.Ai.GetOrGenHouseRequests();
                house.View.ViewEventHouseChosen(EventDataPool.instance.GetViewEventHouseChosenData("AptPinkHouseTemplate"));
                house.Game.SetHouse(HouseType.Event, new House(HouseType.Event, YardHouseStartTemplates.CHALLENGE_HOUSE_ID));
                house.View.SetDisplayHouseType(HouseType.Event, true);
                // The sorted template ids of one house's units. The request gets its single guest,
                // and the challenge house only its sky guest.
                string[] Units(HouseType houseType) => house.Game.houseManager.GetHouse(houseType).unitsManager.units.Values.Select(unit => unit.templateId).OrderBy(id => id).ToArray();
                Assert.Equal(new[] { "AptPinkGuestUnitTemplate" }, Units(HouseType.Request));
                Assert.Equal(new[] { "ChallengeSkyGuestUnitTemplate" }, Units(HouseType.Event));

                // With our house open, a decor bought for the request lights our houses' category alert.
                house.Game.houseManager.AddCompletedHouseId("AptBlueHouseTemplate");
                UIHouseCategoryButton[] categoryButtons = house.View.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>().houseButtons;
                categoryButtons[0].button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                UIHouseRequestDecorSelectView decorSelect = ((UIHouseRequestView)house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Request)).anchorDecorSelectView.GetChild<UIHouseRequestDecorSelectView>();
                // The pink request's third listed decor. Its purchase accounts for the 10 honey
                // checked at the end.
                string decorId = HouseTemplate.GetById("AptPinkHouseTemplate").decorCount[2].key;
                System.Array.Find(decorSelect.slotWidget.scroller.GetComponentsInChildren<UIHouseDecorCell>(), cell => cell.TemplateId == decorId).button.onClick.Invoke();
                decorSelect.BuyWidget.buyButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                // categoryButtons[1] is the Ours category. Its alert lights once a request decor
                // is bought while our house is open.
                Assert.True(categoryButtons[1].anchorAlert.hasChild);
                // In our house, a pet's tap spawns its unit, whose view the room shows, and the edit's flip tap mirrors it.
                house.Game.petManager.AddPet(Pet.CreateNew("Pet001PetUnitTemplate", 0, -1));
                categoryButtons[1].button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                UIHouseOursView oursView = (UIHouseOursView)house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Ours);
                // The one pet added is the only pet cell; its tap spawns the pet as a unit of our
                // house.
                oursView.scroller.GetActiveCells().OfType<UIHousePetCell>().Single().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                UnitView petView = house.View.GetSubView<UnitsSubView>().UnitViews.Values.Single();
                Assert.Equal(new[] { "Pet001PetUnitTemplate" }, Units(HouseType.Ours(0)));
                // The spawned pet's view becomes the object being edited.
                Assert.Same(petView, house.View.GetSubView<HouseSubView>().GetHouseView(HouseType.Ours(0)).EditingObj);
                oursView.EditWidget.transform.Find("FlipButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                // After the flip, the pet's sprite faces right.
                Assert.True(petView.UnitSprite.IsFacingRight);
                // Back in the garden, its honey counter shows what the house's buy left.
                house.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToGardenHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal((honey - 10).ToString(), manager.context.View.GetSubView<ResourcesSubView>().GetResourceView(SpecType.Honey).resourceInfo.GetComponentInChildren<TMPro.TMP_Text>().text);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_52_ALayerChangeRequestsTheOrderPlusYAndARemovedWallpaperIsRefilledWithItsDefault()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                HouseLogicContext house = manager.houseContext;
                // A done house request opens our house, and story chapter 1 (which no code sets) its second room.
                house.Game.houseManager.AddCompletedHouseId("AptPinkHouseTemplate");
                // MainStoryProgress 1 opens the second room, and the unlock ceremony names Room02.
                house.Game.SetPlayerStat(PlayerStat.MainStoryProgress, 1);
                house.Game.houseManager.ModifyDecorOwnedCount("Rug01HouseDecorTemplate", 1);
                house.Game.houseManager.ModifyDecorOwnedCount("Wallpaper01HouseDecorTemplate", 1);
                manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>().button.onClick.Invoke();
                OverlaySubView overlays = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // Frames at thirty a second run until the unlock ceremony opens, or two seconds
                // pass.
                for (int frame = 0; frame < 60 && overlays.GetOpenedOverlay<UIHouseUnlockedCeremony>() == null; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                UIHouseUnlockedCeremony ceremony = overlays.GetOpenedOverlay<UIHouseUnlockedCeremony>();
                Assert.Contains("Room02", ceremony.unlockedNamePool.GetActiveObjects<TMPro.TMP_Text>().Single().text);
                ceremony.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                for (int frame = 0; frame < 30; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                // Closing the ceremony marks the second room as seen.
                Assert.True(house.Game.houseManager.GetHouse(HouseType.Ours(1)).isSeen);
                HouseSubView subView = house.View.GetSubView<HouseSubView>();
                UIHouseOursView uiView = (UIHouseOursView)subView.GetUIHouseView(HouseCategory.Ours);
                Assert.NotNull(uiView.roomSelectView.GetRoomSelectButton(1));
                uiView.roomSelectView.transform.Find("DropdownButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);

                HouseView houseView = subView.GetHouseView(HouseType.Ours(0));
                House model = house.Game.houseManager.GetHouse(HouseType.Ours(0));
                // Finds the one decor of an id in use in room 0; Single throws if there are none
                // or several.
                HouseDecor Placed(string decorId) => model.decorsInUse.Values.SelectMany(decors => decors).Single(decor => decor.templateId == decorId);
                void Place(string decorId)
                {
                    System.Array.Find(uiView.scroller.GetComponentsInChildren<UIHouseDecorCell>(), cell => cell.TemplateId == decorId).button.onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                }
                // The room opens with its default wallpaper at its placement.
                Assert.Equal((Vector2)houseView.GetPlacementPoint("PlacementWallpaper01").GetPositionInRoomSpace(), Placed("Wallpaper01HouseDecorTemplate").pos);
                Place("Rug01HouseDecorTemplate");
                List<int> requestedOrders = new List<int>();
                house.View.ViewEventHouseDecorSortingChangeRequested += eventData => requestedOrders.Add(eventData.sortOrder);
                List<int> orderPlusY = new List<int>();
                // Back, then front. The expected order is the edited object's sorting order,
                // recorded before each tap, plus -1 for back or plus 1 for front. For example, an
                // order of 5 gives 4, then whatever order the back tap left plus 1.
                foreach ((string layerButton, int y) in new[] { ("LayerBackButton", -1), ("LayerFrontButton", 1) })
                {
                    orderPlusY.Add(houseView.EditingObj.GetSortingGroup().sortingOrder + y);
                    uiView.EditWidget.moveButtons.transform.Find(layerButton).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.Equal(orderPlusY, requestedOrders);
                // The flip tap mirrors the rug in the model and in the room.
                uiView.EditWidget.transform.Find("FlipButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                // Both the model's negative x scale and the room container's flag show the flip.
                Assert.True(Placed("Rug01HouseDecorTemplate").scale.x < 0 && ((HouseDecorContainer)houseView.EditingObj).isFlipped);
                uiView.EditWidget.removeButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);

                Place("Wallpaper01HouseDecorTemplate");
                long paperId = Placed("Wallpaper01HouseDecorTemplate").instanceId;
                // Pressing the wallpaper's sprite selects it for the edit.
                houseView.GetDecorSprite(paperId).EventPressed.Invoke();
                uiView.EditWidget.removeButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                // The removal refills the room with a new wallpaper instance, with another id,
                // back at the default placement.
                Assert.NotEqual(paperId, Placed("Wallpaper01HouseDecorTemplate").instanceId);
                Assert.Equal((Vector2)houseView.GetPlacementPoint("PlacementWallpaper01").GetPositionInRoomSpace(), Placed("Wallpaper01HouseDecorTemplate").pos);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void OurHouseStaysLockedAfterTheHouseIntroUntilAHouseIsCompleted()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                HouseLogicContext house = manager.houseContext;
                // Refused while no house is completed: the request stays displayed, and the
                // HowToUnlockOurs system text is shown once, which the output check counts.
                house.View.SetDisplayHouseType(HouseType.Ours(0));
                Assert.Equal(HouseType.Request, house.View.GetHouseType());
                // After a completion the same call goes through.
                house.Game.houseManager.AddCompletedHouseId("AptPinkHouseTemplate");
                house.View.SetDisplayHouseType(HouseType.Ours(0));
                Assert.Equal(HouseType.Ours(0), house.View.GetHouseType());
            });
            Assert.Single(output.Split('\n'), line => line.Contains("ShowSystemText House/HowToUnlockOurs"));
        }

        [Fact]
        public void AG_53_OurHousesListADecorWithASpareCopyOnceAndItsSubTypeFilterNarrowsTheList()
        {
            string output = StartTests.Run(() =>
            {
                GardenGameManager manager = StartTests.StartGardenAfterGuides();
                HouseLogicContext house = manager.houseContext;
                // A rug with a spare copy, a lamp with none, a lamp, and a pet.
                string[] ids = { "Rug01HouseDecorTemplate", "CatalogLighting01Decor0", "CatalogLighting01Decor1" };
                house.Game.houseManager.ModifyDecorOwnedCount(ids[0], 3);
                house.Game.houseManager.ModifyDecorUsedCount(ids[0], 2, false);
                house.Game.houseManager.ModifyDecorOwnedCount(ids[1], 2);
                house.Game.houseManager.ModifyDecorUsedCount(ids[1], 2, false);
                house.Game.houseManager.ModifyDecorOwnedCount(ids[2], 1);
                house.Game.petManager.AddPet(Pet.CreateNew("Pet001PetUnitTemplate", 0, -1));
                house.Game.houseManager.AddCompletedHouseId("AptPinkHouseTemplate");
                manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                house.View.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>().houseButtons.Single(button => button.category == HouseCategory.Ours).button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                UIHouseOursView oursView = house.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Ours) as UIHouseOursView;
                string[] Listed() => oursView.scroller.GetActiveCells().OfType<UIHouseDecorCell>().Select(cell => cell.TemplateId).Where(ids.Contains).ToArray();
                // Listed filters the cells to these ids. Sorted, the Catalog lamp comes before the
                // Rug, and lamp 0 is not listed.
                Assert.Equal(new[] { ids[2], ids[0] }, Listed().OrderBy(id => id));

                UIHouseDecorFilterView filterView = oursView.scroller.FilterView;
                HouseDecorFilterNode rugNode = Enumerable.Range(0, filterView.FilterModel.Root.GetChildCount()).Select(filterView.FilterModel.Root.GetChild)
                    .Single(node => (node as HouseDecorFilterSubTypeNode)?.DecorType == HouseDecorSubType.HouseDecorTypeRug);
                // Adding the rug sub-type filter narrows the list to the rug, and the selected
                // filter scroller then holds 2 cells.
                filterView.dropdownView.onFilterAddRequested(rugNode);
                Assert.Equal(new[] { ids[0] }, Listed());
                Assert.Equal(2, filterView.selectedScroller.GetCellCount(filterView.selectedScroller.enhancedGrid));
                // Clearing all filters lists the two again.
                filterView.clearAllButton.onClick.Invoke();
                Assert.Equal(new[] { ids[2], ids[0] }, Listed().OrderBy(id => id));
                // The rug's last spare copy, placed by its cell's tap and the edit's done tap, takes it off the list.
                oursView.scroller.GetActiveCells().OfType<UIHouseDecorCell>().Single(cell => cell.TemplateId == ids[0]).button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                oursView.EditWidget.transform.Find("DoneButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(new[] { ids[2] }, Listed());
                // The catalog lamp, placed the same way, leaves the list too.
                oursView.scroller.GetActiveCells().OfType<UIHouseDecorCell>().Single(cell => cell.TemplateId == ids[2]).button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                oursView.EditWidget.transform.Find("DoneButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Empty(Listed());
                // Taken off the room again, by a tap on it and the edit's remove tap, it is listed again.
                House ours = house.Game.houseManager.GetHouse(HouseType.Ours(0));
                // Last picks the most recently added rug instance in use, the one placed just
                // above.
                long rugId = ours.decorsInUse.Values.SelectMany(decors => decors).Last(decor => decor.templateId == ids[0]).instanceId;
                HouseView roomView = house.View.GetSubView<HouseSubView>().GetHouseView(HouseType.Ours(0));
                roomView.GetDecorSprite(rugId).EventPressed.Invoke();
                oursView.EditWidget.removeButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(new[] { ids[0] }, Listed());
                // Once removed, the rug's sprite is gone from the room.
                Assert.Null(roomView.GetDecorSprite(rugId));
                // A pet's cell tap places it, shown in the room; the edit's remove tap takes it off again.
                oursView.scroller.GetActiveCells().OfType<UIHousePetCell>().Single().button.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                // The pet's used count is 1 while placed and 0 after the remove, and no unit views
                // are left.
                Assert.Equal(1, house.Game.houseManager.GetPetUsedCount("Pet001PetUnitTemplate", HouseCategory.Ours));
                Assert.Contains(roomView.HouseObjects.Values, view => (view as UnitView)?.TemplateId == "Pet001PetUnitTemplate");
                oursView.EditWidget.removeButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Equal(0, house.Game.houseManager.GetPetUsedCount("Pet001PetUnitTemplate", HouseCategory.Ours));
                Assert.Empty(house.View.GetSubView<UnitsSubView>().UnitViews);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_55_TheChallengeScreenShowsACompletedRatingTo2PlacesAndOpensTheDesignViewOnlyBeforeSubmitEnd()
        {
            string output = RunGardenAt(new System.DateTimeOffset(2025, 5, 1, 12, 0, 0, System.TimeSpan.Zero), manager =>
            {
                HouseLogicContext house = manager.houseContext;
                HouseChallengeEventDef challengeEvent = HouseChallengeEventDef.GetCurActive();
                HouseChallengeDef challenge = challengeEvent.GetHouseChallengeDefReadyForEntry();
                // A new player in the second garden, where the challenge house unlocks, taps the house's Event tab: the
                // player's entry in the month's challenge arrives from the server and the tab shows the challenge.
                UIHouseChallengeView challengeView = TapToEventTab(manager);
                Assert.Equal(HouseCategory.Challenge, house.View.CurHouseCategory);
                UIChallengeEnterWidget enterWidget = challengeView.EventView.EnterWidget;
                Assert.True(enterWidget.enterButton.gameObject.activeSelf);
                // A completed entry, as the server answers it, shows its rating to 2 places.
                ChallengeHouseManager entries = house.Game.auxChallengeHouseManager;
                Assert.Equal(challengeEvent.id, entries.challengeId);
                // 3.456 rounded to two places shows as 3.46 after the star sprite tag.
                entries.houses[challenge.GetChallengeHouseId()] = new ChallengeHouse { status = ChallengeHouseStatus.Completed, normalizedRating = 3.456f };
                EngineLoop.RunFrame(0.5f);
                Assert.Equal("<sprite name=\"Star\" tint=1>3.46", enterWidget.ratingText.text);
                // While a completed entry is held, the challenge HUD button is not shown.
                Assert.False(ChallengeHudButtonExt.IsShowChallengeHudBtn(house.Game));

                // Clearing the entries brings the enter button back.
                entries.houses.Clear();
                EngineLoop.RunFrame(0.5f);
                Assert.True(enterWidget.enterButton.gameObject.activeSelf);
                // At submitEnd itself the enter tap opens nothing. An hour earlier it opens the
                // design view for this challenge.
                StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(challenge.submitEnd));
                enterWidget.enterButton.onClick.Invoke();
                Assert.Null(challengeView.DesignView);
                StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(challenge.submitEnd - 3600));
                enterWidget.enterButton.onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                Assert.True(challengeView.DesignView.gameObject.activeInHierarchy);
                Assert.Same(challenge, challengeView.DesignView.ChallengeDef);
                // Its decor list opens with the prize draw's cell, the draw not yet bought; its open tap rolls the draw.
                UIChallengeDesignView designView = challengeView.DesignView;
                designView.scroller.GetComponentsInChildren<UIChallengeGachaCell>().Single().gachaInfo.openButton.onClick.Invoke();
                BuyDrawWithGemsBought(manager);
                // Three of the drawn decor, each placed by its cell's tap and the edit's done tap (the first flipped
                // by the flip tap), show the submit panel.
                House entry = house.Game.houseManager.GetHouse(HouseType.Event);
                for (int placed = 0; placed < 3; placed++)
                {
                    Assert.False(designView.submitPanel.activeSelf);
                    designView.scroller.GetComponentsInChildren<UIHouseDecorCell>().First(cell => cell.TemplateId.StartsWith("Train01Decor")).button.onClick.Invoke();
                    EngineLoop.RunFrame(0.5f);
                    if (placed == 0)
                    {
                        designView.EditWidget.transform.Find("FlipButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    }
                    designView.EditWidget.transform.Find("DoneButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    EngineLoop.RunFrame(0.5f);
                }
                // The flipped first decor has x scale -1 and the other two 1, in the order
                // decorsInUse yields them.
                Assert.Equal(new[] { -1f, 1f, 1f }, entry.decorsInUse.Values.SelectMany(decors => decors).Select(decor => decor.scale.x));
                Assert.True(designView.submitPanel.activeSelf);
                // The submit tap and the confirm's accept send the house: it is submitted, its reward mailed, and the
                // ceremony's claim tap closes it.
                double gems = (double)manager.context.Game.GetResourceCount(SpecType.Gem);
                designView.submitPanel.transform.Find("SubmitButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<global::Miraren.UI.UIOverlayDialog>().dialog.acceptButton.onClick.Invoke();
                for (int frame = 0; frame < 10; frame++)
                {
                    EngineLoop.RunFrame(0.5f);
                }
                // Ten frames let the submit reach SUBMITTED and mail its reward.
                Assert.Equal(ChallengeHouseStatus.SUBMITTED, ViewChallengeUtil.GetChallengeHouseStatus(house.Game, challenge.GetChallengeHouseId()));
                Assert.Contains(house.Game.mailboxManager.mails, mail => (mail as MailChallengeHouseSubmitted)?.challengeHouseDefId == challenge.GetChallengeHouseId());
                UIChallengeSubmitCeremony ceremony = MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChallengeSubmitCeremony>();
                ceremony.rewardPanel.transform.Find("ClaimButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.False(ceremony.IsOpen);
                // The garden's mail guide claims the reward mail from the garden's mailbox: 10 gems, shown in a chest
                // the player closes.
                for (int frame = 0; frame < 10 && manager.context.Game.mailboxManager.mails.Count > 0; frame++)
                {
                    EngineLoop.RunFrame(0.5f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<UIChestOpeningView>()?.closeButton.onClick.Invoke();
                }
                Assert.Empty(manager.context.Game.mailboxManager.mails);
                // The submit reward is 10 gems.
                Assert.Equal(gems + 10, (double)manager.context.Game.GetResourceCount(SpecType.Gem));
            });
            Assert.DoesNotContain("Exception", output);
            // The output must also hold no "mismatch".
            Assert.DoesNotContain("mismatch", output);
        }

        [Fact]
        public void AG_55_TheChallengeEndingWhileADecorIsPlacedEndsItsEditAndFreesTheResourceBar()
        {
            string output = RunGardenAt(new System.DateTimeOffset(2025, 5, 1, 12, 0, 0, System.TimeSpan.Zero), manager =>
            {
                HouseLogicContext house = manager.houseContext;
                HouseChallengeDef challenge = HouseChallengeEventDef.GetCurActive().GetHouseChallengeDefReadyForEntry();
                // The player enters the design screen and taps a drawn decor's cell: its edit holds the resource bar.
                UIHouseChallengeView challengeView = TapToEventTab(manager);
                StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(challenge.submitEnd - 3600));
                challengeView.EventView.EnterWidget.enterButton.onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                UIChallengeDesignView designView = challengeView.DesignView;
                designView.scroller.GetComponentsInChildren<UIChallengeGachaCell>().Single().gachaInfo.openButton.onClick.Invoke();
                BuyDrawWithGemsBought(manager);
                designView.scroller.GetComponentsInChildren<UIHouseDecorCell>().First(cell => cell.TemplateId.StartsWith("Train01Decor")).button.onClick.Invoke();
                EngineLoop.RunFrame(0.5f);
                // The resource bar's CanvasGroup stops taking raycasts during the edit.
                CanvasGroup resourceBar = house.View.GetSubView<ResourcesSubView>().GetComponent<CanvasGroup>();
                Assert.False(resourceBar.blocksRaycasts);
                // The challenge ends before the done tap: the design screen closes, and the edit ends with it.
                StartTests.SetClock(System.DateTimeOffset.FromUnixTimeSeconds(challenge.submitEnd + 3600));
                for (int frame = 0; frame < 10 && challengeView.DesignView != null; frame++)
                {
                    EngineLoop.RunFrame(0.5f);
                }
                Assert.Null(challengeView.DesignView);
                Assert.True(resourceBar.blocksRaycasts);
            });
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AG_55_TheChallengeTutorialIntroducesTheRewardsAndPointsAtTheEnterButton()
        {
            string output = RunGardenAt(new System.DateTimeOffset(2025, 5, 1, 12, 0, 0, System.TimeSpan.Zero), manager =>
            {
                // A new player in the second garden, who has not seen the challenge tutorial, follows its hands and
                // reads its speech as the month's challenge arrives.
                manager.context.Game.guideManager.completedGuideIds.Remove(GuideAIChallengeHouseTutorialSubController.TUTORIAL_ID);
                manager.context.Game.guideManager.completedGuideIds.Remove(GuideAIChallengeHouseTutorialSubController.FULL_TUTORIAL_ID);
                manager.houseContext.Game.SetPlayerStat(PlayerStat.CurrentChapter, 1);
                TutorialView tutorial = MetaManager.MetaView.GetSubView<TutorialSubView>().TutorialView;
                List<string> shown = new List<string>();
                // Up to twenty seconds of frames until the tutorial id completes. Each frame
                // closes a store popup, then records and advances a speech, or records a hand
                // target's name and taps it.
                for (int frame = 0; frame < 200 && !manager.context.Game.guideManager.completedGuideIds.Contains(GuideAIChallengeHouseTutorialSubController.TUTORIAL_ID); frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                    MetaManager.MetaView.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreOfferPopupView>()?.CloseButton.onClick.Invoke();
                    if (tutorial.SpeechDialog?.IsDisplayed == true)
                    {
                        shown.Add(tutorial.SpeechDialog.dialogText.text);
                        tutorial.SpeechDialog.MoveToNext();
                    }
                    else if (tutorial.IsHandDisplayed())
                    {
                        UnityEngine.UI.Button target = tutorial.HandPointerTarget.GetComponent<UnityEngine.UI.Button>();
                        shown.Add(target.name);
                        target.onClick.Invoke();
                    }
                }
                // After the house and Event tab hands, the rewards are introduced, the hand taps the enter button and the
                // design screen's requirements follow; the enter widget shows the four- and five-star rewards.
                Assert.Equal(new[] { "Guide/ChallengeHouse/C1_Rewards", "Guide/ChallengeHouse/C_Rewards", "EnterButton", "Guide/ChallengeHouse/D_Requirements" }, shown.SkipWhile(line => line != "Guide/ChallengeHouse/C1_Rewards").Take(4));
                HouseChallengeDef challenge = HouseChallengeEventDef.GetCurActive().GetHouseChallengeDefReadyForEntry();
                UIChallengeInfoRewards rewards = ((UIHouseChallengeView)manager.houseContext.View.GetSubView<HouseSubView>().GetUIHouseView(HouseCategory.Event)).EventView.EnterWidget.challengeInfo.Find<UIChallengeInfoRewards>();
                // One chest info is shown for each reward in the four-star and five-star lists.
                Assert.Equal(challenge.rewardFourStar.Length + challenge.rewardFiveStar.Length, rewards.starRewardPool.GetActiveObjects<UIChestInfo>().Count);
            });
            Assert.DoesNotContain("Exception", output);
        }
    }
}
