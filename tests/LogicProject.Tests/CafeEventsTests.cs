/*
 * Plays the cafe's live events, special guests, tutorials, music and store rules as a player
 * would, driving the engine frame by frame, tapping buttons through onClick.Invoke and finding
 * overlays under MetaManager.MetaView. The CafeAt fixture sets the server clock offset before the
 * built cafe starts, so the chosen day decides which season runs; it can move the star count
 * through a perk on the first table, and on Dispose it takes that perk off, puts the clock back
 * and resets the engine loop. The helpers are loops bounded by a frame count that wait for a
 * button, dialog or state and then tap it, so a test fails instead of hanging.
 * TapThroughTheBasicTutorials starts a new player's cafe and taps through the tutorial chain; the
 * later tutorial tests build on it. Tests that change shared state (templates, perks, ad weights,
 * the clock, Console.Out) put it back in finally.
 */
using I2.Loc;
using Miraren;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI;
using Miraren.UI.MetaUI;
using DarkTonic.MasterAudio;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using UnityEngine.StandIn;
using System.Linq;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View.LiveEvent.Gacha;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Miraren.TravellersCafe.View.LiveEvent.Easter;
using Miraren.TravellersCafe.View.LiveEvent.HarvestSpice;
using Xunit;

namespace LogicProject.Tests
{
    public class CafeEventsTests
    {
        /// <summary>
        /// The built cafe start at that server time, its built decors' stars past every event's gate; SetStars moves them to that
        /// many from the first table's perks (taken off again by Dispose).
        /// </summary>
        sealed class CafeAt : System.IDisposable
        {
            /// <summary>
            /// Taken when the fixture is created, so Dispose puts the clock back as it found it.
            /// </summary>
            readonly System.TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            /// <summary>
            /// The one star perk SetStars moves; reusing one instance lets Remove find it each
            /// time.
            /// </summary>
            readonly LootData.Chest stars = new LootData.Chest(SpecType.Star, 0);
            /// <summary>
            /// The stars the built cafe counts before any change, the base SetStars adjusts from.
            /// </summary>
            readonly int builtStars;
            public readonly CoreGameScene scene;

            /// <summary>
            /// The clock is set before the cafe starts, so the season in force is the one of the
            /// given day; then the MetaManager object is added, the built cafe started, its stars
            /// counted and one 0.3 s frame run.
            /// </summary>
            public CafeAt(int year, int month, int day)
            {
                EngineLoop.Reset();
                SetTime(new System.DateTimeOffset(year, month, day, 0, 0, 0, System.TimeSpan.Zero));
                new GameObject("MetaManager").AddComponent<MetaManager>();
                scene = StartTests.StartBuiltCafe();
                builtStars = scene.game.CountPerkValue(SpecType.Star).RoundToInt();
                EngineLoop.RunFrame(0.3f);
            }

            public void SetStars(int starCount)
            {
                // The perk makes up the difference: if the built decors counted 250 stars,
                // SetStars(199) gives a drop count of -51, and the total comes to 199.
                stars.dropCount = starCount - builtStars;
                // Removing before adding keeps a single copy on the first table however often this
                // is called; clearing the partial cache makes the next perk count see the change.
                DecorData.GetDecorById("CafeTable1Decor").perks.Remove(stars);
                DecorData.GetDecorById("CafeTable1Decor").perks.Add(stars);
                scene.game.partialPerkCache.Clear();
            }

            /// <summary>
            /// The offset is the wanted time minus the real time now, so the real time plus the
            /// offset lands on the wanted time.
            /// </summary>
            public void SetTime(System.DateTimeOffset now) => global::Miraren.ServerTimeSubManager.serverOffset = now - System.DateTimeOffset.UtcNow;

            /// <summary>
            /// Takes the star perk off the first table, restores the clock offset taken at creation
            /// and resets the engine loop.
            /// </summary>
            public void Dispose()
            {
                DecorData.GetDecorById("CafeTable1Decor").perks.Remove(stars);
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
                EngineLoop.Reset();
            }
        }

        [Fact]
        public void TC_44_AnEndedSeasonStaysForItsLastChanceAndIsReplacedAWeekAfterItEnds()
        {
            using CafeAt cafe = new CafeAt(2026, 1, 20);
            // The start day falls in the lantern gacha season, whose notice the HUD shows.
            CoreGame game = cafe.scene.game;
            Assert.Equal("GachaLantern_2026", game.liveEventManager.liveEventSeasonData?.id);
            HeadsUpDisplaySubView hud = cafe.scene.view.GetSubView<HeadsUpDisplaySubView>();
            Assert.True(hud.anchorLiveEventNotify.hasChild);

            // endAt is in Unix seconds; the clock then moves to a later day that keeps the same
            // season.
            long endAt = game.liveEventManager.liveEventSeasonData.endAt;
            cafe.SetTime(new System.DateTimeOffset(2026, 2, 8, 0, 0, 0, System.TimeSpan.Zero));
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("GachaLantern_2026", game.liveEventManager.liveEventSeasonData.id);
            // 604800 s is seven days of 86400 s. A minute before that mark past endAt the season
            // stays; at the mark the Valentine season replaces it and the HUD notice follows. Each
            // 0.3 s frame lets the game look at the new time.
            cafe.SetTime(System.DateTimeOffset.FromUnixTimeSeconds(endAt + 604800 - 60));
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("GachaLantern_2026", game.liveEventManager.liveEventSeasonData.id);
            cafe.SetTime(System.DateTimeOffset.FromUnixTimeSeconds(endAt + 604800));
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("Valentine_2026", game.liveEventManager.liveEventSeasonData.id);
            Assert.Equal("Valentine_2026", hud.anchorLiveEventNotify.GetChild<HudNotificationView>().Id);
        }

        /// <summary>
        /// Taps the HUD's event notice and runs frames until the overlay it opens is found.
        /// </summary>
        static T OpenEventOverlay<T>(CafeAt cafe) where T : UIOverlay
        {
            // The tap goes to the Button on the HUD notice, the child of the live-event anchor;
            // the frame after it lets the overlay open.
            cafe.scene.view.GetSubView<HeadsUpDisplaySubView>().anchorLiveEventNotify.GetChild<HudNotificationView>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFrame(0.3f);
            // Returns the first overlay of that type under MetaView.
            return MetaManager.MetaView.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Clicks the store item's cell in the overlay's store grid and accepts its buy dialog.
        /// </summary>
        static void BuyStoreItem(LiveEventStaticStoreOverlay overlay, string offerId)
        {
            // The offer's cell must be active in the store grid; its button opens the buy dialog.
            overlay.storeScroller.GetActiveCellView(offerId).button.onClick.Invoke();
            EngineLoop.RunFrame(0.3f);
            // Takes the first buy dialog that is open, as closed ones may remain under MetaView.
            MetaManager.MetaView.GetComponentsInChildren<StoreBuyConfirmDialog>().First(dialog => dialog.isOpen).acceptButton.onClick.Invoke();
            EngineLoop.RunFrame(0.3f);
        }

        [Fact]
        public void TC_45_ALastChanceStoreBuyIsRefusedWhileTheSeasonRunsAndTakenOnceItHasEnded()
        {
            using CafeAt cafe = new CafeAt(2026, 2, 10);
            CoreGame game = cafe.scene.game;
            LiveEventSeasonData season = game.liveEventManager.liveEventSeasonData;
            // 10000 Valentine tokens, enough for the buys below.
            game.GrantLoot(LootData.Chest.ChestEventTokenValentine(10000));
            LiveEventStaticStoreOverlay overlay = OpenEventOverlay<LiveEventStaticStoreOverlay>(cafe);
            Assert.True(overlay.isOpen);
            // The tooltip opens anchored on the tooltip button's own transform.
            overlay.tooltipButton.onClick.Invoke();
            Assert.Equal(overlay.tooltipButton.transform, cafe.scene.view.GetSubView<TooltipSubView>().CurAnchor);
            overlay.Close();

            // The season's controller runs its last-chance handler as a coroutine on the scene;
            // the frame lets it open the store again.
            SkyLiveEventController valentine = SkyLiveEventController.GetControllerByEventType(season.eventType);
            cafe.scene.StartCoroutine(valentine.OnLastChanceHandler(cafe.scene.ai.context, season));
            EngineLoop.RunFrame(0.3f);
            overlay = MetaManager.MetaView.GetComponentsInChildren<LiveEventStaticStoreOverlay>().First(o => o.isOpen);
            // The first row's offer for the Valentine tent decor, found by the ending of its id.
            string offerId = season.eventStore.offerRows[0].offers.First(o => o.id.EndsWith("_CampTent1ValentineDecorData")).id;
            BuyStoreItem(overlay, offerId);
            // While the season runs, the buy is refused: the decor stays locked.
            Assert.False(game.IsDecorUnlocked("CampTent1ValentineDecorData"));

            // With the clock a minute past the season's end, the same buy goes through, and the
            // token count shows it cost 2000.
            cafe.SetTime(System.DateTimeOffset.FromUnixTimeSeconds(season.endAt + 60));
            BuyStoreItem(overlay, offerId);
            Assert.True(game.IsDecorUnlocked("CampTent1ValentineDecorData"));
            Assert.Equal(10000 - 2000, game.liveEventManager.GetTokenCount(season.eventTokenType));
        }

        [Fact]
        public void TC_46_TheMultiRollDrawsTenAndNeverAnUnlockedDecorAndItsUncappedOfferBuysAgain()
        {
            using CafeAt cafe = new CafeAt(2026, 8, 5);
            CoreGame game = cafe.scene.game;
            // 18000 plane tokens, as many as the two multi rolls below take.
            game.GrantLoot(LootData.Chest.ChestEventTokenPlanes(18000));
            // Eleven cafe slots get their Lego decor, leaving only the first table's; the draws
            // below are expected to give shards for that one only.
            foreach (string slot in new[] { "CafeTable4", "CafeHangingLights", "CafeMenu", "CafeTable2", "CafeTable5", "CafeMat", "CafeDessert", "CafeTable3", "CafeTable6", "CafeBeverage", "CafeCampfire" })
            {
                game.GrantLoot(LootData.Chest.ChestDecor(slot + "LegoDecorData"));
            }
            System.Collections.Generic.List<LootData.Chest[]> draws = new System.Collections.Generic.List<LootData.Chest[]>();
            // Each purchase event adds its rewards, one array per roll.
            game.ModelEventLiveEventPurchased += data => draws.Add(data.rewards);
            LiveEventGachaOverlay overlay = OpenEventOverlay<LiveEventGachaOverlay>(cafe);

            // Two multi rolls, a frame after each: two draws of ten rewards, which together spend
            // all 18000 tokens.
            overlay.rollMultiButton.onClick.Invoke();
            EngineLoop.RunFrame(0.3f);
            overlay.rollMultiButton.onClick.Invoke();
            EngineLoop.RunFrame(0.3f);
            Assert.Equal(2, draws.Count);
            Assert.All(draws, rewards => Assert.Equal(10, rewards.Length));
            // The decor shards across both draws, each for the one Lego decor not granted above.
            LootData.Chest[] decorShards = draws.SelectMany(rewards => rewards).Where(reward => reward.specType == SpecType.DECOR_SHARD).ToArray();
            Assert.NotEmpty(decorShards);
            Assert.All(decorShards, reward => Assert.Equal("CafeTable1LegoDecorData", reward.dropType));
            Assert.Equal(0, game.liveEventManager.GetTokenCount(SpecType.LIVE_EVENT_TOKEN_PLANES));

            // The collection button shows every reward the draws can give.
            overlay.collectionButton.onClick.Invoke();
            EngineLoop.RunFrame(0.3f);
            // The rewards overlay is in front, and it has one cell view for each chest its
            // scroller holds.
            GachaRewardsOverlay rewards = Assert.IsType<GachaRewardsOverlay>(UIOverlayController.instance.GetFrontOverlay());
            Assert.NotEmpty(rewards.scroller.Chests);
            Assert.Equal(rewards.scroller.Chests.Count, rewards.GetComponentsInChildren<GachaRewardCellView>().Length);
        }

        [Fact]
        public void TC_47_TheSpookyGuestComesFrom200StarsAtOnceWithThreeChargesOf14400Seconds()
        {
            using CafeAt cafe = new CafeAt(2026, 10, 15);
            CoreGame game = cafe.scene.game;
            SkyLiveEventController spooky = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);
            Assert.IsType<SkyLiveEventSpookyController>(spooky);
            // With the built cafe's stars the spooky guest is eligible with no wait before its
            // next show; at 199 stars it is not, which puts its gate at 200.
            Assert.Equal(new[] { "SpookySpecialUnitData" }, spooky.GetEligibileSpecialUnits(game));
            Assert.Equal(0, spooky.GetEventSpecialUnitNextShowAt(game));
            cafe.SetStars(199);
            Assert.Null(spooky.GetEligibileSpecialUnits(game));

            // Three visit charges; the spooky guest's choice weight is multiplied by 20, and the
            // next charge is due 14400 s, four hours, from now.
            BuffSpooky buff = (BuffSpooky)BuffLibrary.GetBuffById("BuffSpooky");
            Assert.Equal(3, buff.RefreshAndGetVisitCharges(game));
            Assert.Equal(20f, spooky.GetChooseSpecialUnitMultiplier(game, "SpookySpecialUnitData"));
            Assert.Equal(14400, buff.GetNextChargeAt(game) - global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }

        /// <summary>
        /// The special guest the special-unit dispatcher brings on the event's day, past the basic tutorials and the login
        /// reward's, once it waits at the cafe for a tap (the only special guest then in reach, already met, so its buff
        /// skips the intro).
        /// </summary>
        static Unit BringSpecialGuest(CoreGameScene scene, string templateId)
        {
            // The game is put past the last basic tutorial and the login reward's before the guest
            // is brought.
            scene.game.SetTutorialComplete(global::Miraren.CoreGameSettings.GetSettings().lastBasicTutorialId);
            scene.game.SetTutorialComplete("LoginReward");
            // IsAssignableFrom fails the test if the shared helper returns null or no unit.
            return Assert.IsAssignableFrom<Unit>(CafeProgressionTests.BringSpecialGuest(scene, templateId));
        }

        /// <summary>
        /// Taps the guest and answers its confirm dialog; with tapBackgroundFirst, a tap on the dimmed background (in the
        /// dim-tap-to-close cohort) comes first and leaves the dialog open.
        /// </summary>
        static void TapGuestAndAnswer(CoreGameScene scene, Unit unit, bool accept, bool tapBackgroundFirst = false)
        {
            // A tap on the guest through CafeProgressionTests.Tap; with tapBackgroundFirst it runs
            // inside TapDimmedBackground.
            System.Action tap = () => CafeProgressionTests.Tap(scene, unit);
            (tapBackgroundFirst ? () => StartTests.TapDimmedBackground(tap) : tap)();
            // Takes the first open confirm dialog; the frame after the answer lets its result
            // play.
            SpecialGuestConfirmDialog dialog = MetaManager.MetaView.GetComponentsInChildren<SpecialGuestConfirmDialog>().First(d => d.isOpen);
            if (accept)
            {
                dialog.acceptButton.onClick.Invoke();
            }
            else
            {
                dialog.rejectButton.onClick.Invoke();
            }
            EngineLoop.RunFrame(0.1f);
        }

        [Fact]
        public void TC_48_ThePlaneFoxGamePaysTwelveTimesOnTheFirstVisitAndSixFromTheFifth()
        {
            using CafeAt cafe = new CafeAt(2026, 8, 5);
            // A morning in Los Angeles, whose day the visits are counted in.
            cafe.SetTime(new System.DateTimeOffset(2026, 8, 5, 15, 0, 0, System.TimeSpan.Zero));
            // The fox guest is brought and its game accepted: on this first visit the scaled
            // planes pay twelve times.
            Unit fox = BringSpecialGuest(cafe.scene, "PlaneFoxSpecialUnitData");
            TapGuestAndAnswer(cafe.scene, fox, true);
            AssertRewardMultiplier(12, (UnitStatePlaneFoxGame)fox.unitState);
            SpecialGuestPlaneFoxOverlay overlay = MetaManager.MetaView.GetComponentInChildren<SpecialGuestPlaneFoxOverlay>();
            Assert.True(overlay.isOpen);
            // While the game runs it shows no close button.
            Assert.False(overlay.CloseButton.gameObject.activeInHierarchy);
            // The game runs its 60 s; its reward taken without the ad, the fox leaves.
            for (int i = 0; i < 80 && !MetaManager.MetaView.GetComponentsInChildren<SpecialGuestWatchAdsDialog>().Any(d => d.isOpen); i++)
            {
                // Frames of a full second, up to 80, until the reward dialog opens after the 60 s
                // game.
                EngineLoop.RunFrame(1f);
            }
            // Turning down the ad takes the plain reward; taps then run until the fox has no state
            // left.
            MetaManager.MetaView.GetComponentsInChildren<SpecialGuestWatchAdsDialog>().First(d => d.isOpen).rejectButton.onClick.Invoke();
            CafeProgressionTests.TapScreenUntil(() => fox.unitState == null);

            // That visit and two turned down use the three charges (the second and third come once the special guests'
            // cooldown of up to 5 minutes is over); the fourth and the fifth wait for a charge (14400 s) each.
            for (int visit = 1; visit < 5; visit++)
            {
                // Visits 1 and 2 come 300 s on, past the cooldown; visits 3 and 4 come 14400 s on,
                // a charge each. Only visit 4, the fifth game, is accepted.
                cafe.SetTime(global::Miraren.ServerTimeSubManager.serverTimeUtc.AddSeconds(visit < 3 ? 300 : 14400));
                fox = BringSpecialGuest(cafe.scene, "PlaneFoxSpecialUnitData");
                TapGuestAndAnswer(cafe.scene, fox, visit == 4);
            }
            // From the fifth visit the multiplier is six.
            AssertRewardMultiplier(6, (UnitStatePlaneFoxGame)fox.unitState);

            // After 5 spawns with no bomb, a bomb's weight 2.6^5 / 100 wins against the plane's 1: 1.19 / 2.19, about 54%.
            int afterFive = 0, bombs = 0;
            // 200 odd seeds, each generating one game of spawns.
            for (int seed = 1; seed < 400; seed += 2)
            {
                int sinceBomb = 0;
                foreach (PlaneSpawnData spawn in BuffPlanes.GeneratePlaneSpawns(new RandomUtil.Generator(seed), 12))
                {
                    // afterFive counts spawns that come right after five in a row without a bomb,
                    // and bombs those of them with negative points; a bomb sets the run back to 0.
                    afterFive += sinceBomb == 5 ? 1 : 0;
                    bombs += sinceBomb == 5 && spawn.points < 0 ? 1 : 0;
                    sinceBomb = spawn.points < 0 ? 0 : sinceBomb + 1;
                }
            }
            // The share of bombs after five must lie between 50% and 58%.
            Assert.InRange(bombs / (double)afterFive, 0.50, 0.58);
        }

        [Fact]
        public void TC_48_EveryPlaneOfAFoxGameComesInOrderWithinItsOneMinuteBar()
        {
            // Each of the game's four periods keeps its planes between its own start and end, so none comes before the one
            // ahead of it or after the bar (57 to 59.5 seconds) has run out.
            for (int seed = 1; seed < 100; seed += 2)
            {
                // Each spawn time must lie between the one before and 60 s, so a game's times
                // never go down and stay within a minute.
                float previous = 0f;
                foreach (PlaneSpawnData spawn in BuffPlanes.GeneratePlaneSpawns(new RandomUtil.Generator(seed), 12))
                {
                    Assert.InRange(spawn.spawnSec, previous, 60f);
                    previous = spawn.spawnSec;
                }
            }
        }

        /// <summary>
        /// Fast planes and zeppelins pay three times the game's multiplier, bombs take five times it.
        /// </summary>
        static void AssertRewardMultiplier(int rewardMul, UnitStatePlaneFoxGame game)
        {
            // Spawns of plane type 2 or above and bombs (negative points) are the ones scaled.
            PlaneSpawnData[] scaled = game.planeSpawnData.Where(spawn => spawn.planeType >= 2 || spawn.points < 0).ToArray();
            Assert.NotEmpty(scaled);
            // With a multiplier of 12, each fast plane or zeppelin pays 36 and each bomb takes 60.
            Assert.All(scaled, spawn => Assert.Equal(spawn.points < 0 ? -5 * rewardMul : 3 * rewardMul, spawn.points));
        }

        [Fact]
        public void TC_49_TheSummerGuestPaysEventToken600ComesFrom200StarsAndAddsNoCooldownAfterAVisit()
        {
            using CafeAt cafe = new CafeAt(2026, 7, 5);
            CoreGame game = cafe.scene.game;
            // This season pays EventToken600, and the summer guest is its only eligible special
            // guest.
            Assert.Equal(SpecType.EventToken600, game.liveEventManager.liveEventSeasonData.eventTokenType);
            SkyLiveEventController summer = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);
            Assert.Equal(new[] { "SummerSpecialUnitData" }, summer.GetEligibileSpecialUnits(game));
            // At 199 stars the summer guest is not eligible; at 200 it is again.
            cafe.SetStars(199);
            Assert.Null(summer.GetEligibileSpecialUnits(game));
            cafe.SetStars(200);

            Unit guest = BringSpecialGuest(cafe.scene, "SummerSpecialUnitData");
            // The visit is turned down yet takes a charge: two are left, and no cooldown follows
            // it.
            TapGuestAndAnswer(cafe.scene, guest, false);
            BuffSummer buff = (BuffSummer)BuffLibrary.GetBuffById("BuffSummer");
            Assert.Equal(2, buff.RefreshAndGetVisitCharges(game));
            Assert.Equal(0, buff.GetCDUntil(game));
        }

        [Fact]
        public void TC_50_TheEasterTokensAreGrantedOnlyAfterTheLootAnimationAndAVisitUsesOneOfThreeCharges()
        {
            using CafeAt cafe = new CafeAt(2026, 3, 20);
            CoreGame game = cafe.scene.game;
            Unit guest = BringSpecialGuest(cafe.scene, "EasterSpecialUnitData");
            // In the dim-tap-to-close cohort a tap on the dimmed background leaves the game, whose close is hidden, open.
            StartTests.TapDimmedBackground(() => TapGuestAndAnswer(cafe.scene, guest, true, true));
            // The game's overlay is open after the guest was accepted with a background tap first.
            EasterGameOverlay overlay = MetaManager.MetaView.GetComponentInChildren<EasterGameOverlay>();
            Assert.True(overlay.isOpen);

            // The game runs its 60 s; a tap on the first regular plane to fly scores its points.
            SpecialGuestWatchAdsDialog rewardDialog = null;
            // Up to 80 one-second frames until the reward dialog opens.
            for (int i = 0; i < 80 && rewardDialog == null; i++)
            {
                // Only while the score is 0 is the first flying plane of type 1 tapped, so one
                // plane's points are scored.
                if (overlay.Score == 0)
                {
                    overlay.GetComponentsInChildren<PlaneView>().FirstOrDefault(plane => plane.PlaneType == 1 && plane.IsFlying)?.button.onClick.Invoke();
                }
                EngineLoop.RunFrame(1f);
                rewardDialog = MetaManager.MetaView.GetComponentsInChildren<SpecialGuestWatchAdsDialog>().FirstOrDefault(d => d.isOpen);
            }
            int score = overlay.Score;
            // That plane paid between 10 and 14; the reward is taken without the ad.
            Assert.InRange(score, 10, 14);
            rewardDialog.rejectButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // The chest opening shows, and the tokens are not yet granted.
            Assert.True(MetaManager.MetaView.GetSubView<UIChestOpeningView>().isOpen);
            Assert.Equal(0, game.liveEventManager.GetTokenCount(SpecType.TokenEaster));
            // Up to 60 taps, each a touch that begins in one frame and is gone in the next, until
            // the tokens arrive.
            for (int i = 0; i < 60 && game.liveEventManager.GetTokenCount(SpecType.TokenEaster) == 0; i++)
            {
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            // Both overlays are closed, and the tokens equal the score: no multiplier applies
            // without the ad.
            Assert.False(overlay.isOpen);
            Assert.False(MetaManager.MetaView.GetSubView<UIChestOpeningView>().isOpen);
            Assert.Equal(score, game.liveEventManager.GetTokenCount(SpecType.TokenEaster));

            // The visit used one of three charges, the next is due 14400 s from now, and the
            // game's tutorial lock is let go.
            BuffEaster buff = (BuffEaster)BuffLibrary.GetBuffById("BuffEaster");
            Assert.Equal(2, buff.RefreshAndGetVisitCharges(game));
            Assert.Equal(14400, buff.GetNextChargeAt(game) - global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
            Assert.False(cafe.scene.ai.tutorialAI.IsHaveTutorialLockByType("BuffEaster.Game"));
        }

        [Fact]
        public void TC_47_TheSpookyGuestAnswersATapAndATurnedDownGameEndsItsVisitWithACharge()
        {
            using CafeAt cafe = new CafeAt(2026, 10, 15);
            // The spooky guest is brought and its game turned down.
            Unit ghost = BringSpecialGuest(cafe.scene, "SpookySpecialUnitData");
            TapGuestAndAnswer(cafe.scene, ghost, false);
            // Its AI actions are done and one of its three charges is used.
            Assert.True(cafe.scene.ai.GetAIUnit(ghost.instanceId).IsActionsCompleted());
            Assert.Equal(2, ((BuffSpooky)BuffLibrary.GetBuffById("BuffSpooky")).RefreshAndGetVisitCharges(cafe.scene.game));
        }

        [Fact]
        public void TC_49_WhileTheSummerEventRunsTheSpecialGuestDispatcherBringsTheSummerGuest()
        {
            using CafeAt cafe = new CafeAt(2026, 7, 5);
            cafe.scene.game.SetTutorialComplete(global::Miraren.CoreGameSettings.GetSettings().lastBasicTutorialId);
            cafe.scene.game.SetTutorialComplete("LoginReward");
            // A special-guest chance perk of 30 on the first table; clearing the cache makes it
            // count at once.
            LootData.Chest chance = new LootData.Chest(SpecType.SpecialGuestChance, 30);
            DecorData.GetDecorById("CafeTable1Decor").perks.Add(chance);
            cafe.scene.game.partialPerkCache.Clear();
            // Every other special guest's requirements are out of reach, so only the event's own guest may come.
            SpecialUnitData[] others = UnitData.GetAllUnitDatas().OfType<SpecialUnitData>().Where(data => data.unlockRequirements == null && data.templateId != "SummerSpecialUnitData").ToArray();
            foreach (SpecialUnitData other in others)
            {
                // A requirement of int.MaxValue gems that no save reaches.
                other.unlockRequirements = new[] { new LootData.Chest(SpecType.GEMS, int.MaxValue) };
            }
            // The templates and the table's perks are shared by every test, so they are put back
            // in finally.
            try
            {
                // 250 frames of 0.1 s, 25 s of play; then exactly one special guest is present,
                // the summer one.
                for (int i = 0; i < 250; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Unit guest = cafe.scene.game.GetUnitByInstanceId(Assert.Single(cafe.scene.ai.aiSpecialUnits.unitIds));
                Assert.Equal("SummerSpecialUnitData", guest.templateId);
            }
            finally
            {
                foreach (SpecialUnitData other in others)
                {
                    other.unlockRequirements = null;
                }
                DecorData.GetDecorById("CafeTable1Decor").perks.Remove(chance);
            }
        }

        [Fact]
        public void TC_51_AcceptedPridePerformerTurnsATablePickupIntoABurstOfBp3Tokens()
        {
            using CafeAt cafe = new CafeAt(2026, 6, 5);
            CoreGame game = cafe.scene.game;
            // The pride season pays BP3 tokens.
            Assert.Equal(SpecType.BP3, game.liveEventManager.liveEventSeasonData.eventTokenType);
            // The HUD notice opens the pride store, whose tooltip is the pride store's own.
            LiveEventPrideOverlay store = OpenEventOverlay<LiveEventPrideOverlay>(cafe);
            // The tooltip shown is the pride store's, by name; the close button closes the store.
            store.tooltipButton.onClick.Invoke();
            Assert.Equal("UITooltip_PrideStore", cafe.scene.view.GetSubView<TooltipSubView>().CurTooltip.name);
            store.CloseButton.onClick.Invoke();
            Assert.False(store.isOpen);
            // The pride performer is brought and accepted; a frame later it is performing.
            Unit performer = BringSpecialGuest(cafe.scene, "PrideSpecialUnitData");
            TapGuestAndAnswer(cafe.scene, performer, true);
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<UnitStatePridePerform>(performer.unitState);

            System.Collections.Generic.List<Item> dropped = new System.Collections.Generic.List<Item>();
            // Every dropped item is recorded.
            game.ModelEventItemDropped += data => dropped.Add(data.item);
            // A payment of 5 acorns at the CafeTablePickup0 pickup, made as by the performer, with
            // no item property.
            AIUtil.Pay(cafe.scene.ai.context, performer, "CafeTablePickup0", new[] { LootData.Chest.ChestAcorn(5) }, "Table", Item.ItemProperty.None);
            // Two seconds of frames let the drops come.
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The BP3 drops of the burst all carry the same count as the first.
            Item[] tokens = dropped.Where(item => item.reward.specType == SpecType.BP3).ToArray();
            Assert.NotEmpty(tokens);
            Assert.All(tokens, token => Assert.Equal(tokens[0].reward.dropCount, token.reward.dropCount));
        }

        /// <summary>
        /// The time-limited guest let in sits at a table and orders; its order tapped, it is served and pays for its dish,
        /// and the letters or lanterns its buff buries in the other rooms are returned.
        /// </summary>
        static Item[] GuestPaysAtTable(CafeAt cafe, string guestId, string buriedPrefix)
        {
            // Items dropped from here on are collected.
            System.Collections.Generic.List<Item> dropped = new System.Collections.Generic.List<Item>();
            cafe.scene.game.ModelEventItemDropped += data => dropped.Add(data.item);
            // The named time-limited guest is created.
            cafe.scene.ai.CreateNewGuest(guestId);
            // Up to 900 frames of 0.1 s, 90 s, stopping once any item with the buried prefix has
            // dropped.
            for (int i = 0; i < 900 && !dropped.Any(item => item.templateId.StartsWith(buriedPrefix)); i++)
            {
                EngineLoop.RunFrame(0.1f);
                // Each frame taps every order-food button in view, so the guest's order is taken
                // once it shows; views without a button are skipped.
                System.Array.ForEach(cafe.scene.view.GetComponentsInChildren<UnitViewCompCafeOrderFood>(), order => order.orderFoodButton?.button.onClick.Invoke());
            }
            // Returns the buried items dropped up to the frame the first appeared.
            return dropped.Where(item => item.templateId.StartsWith(buriedPrefix)).ToArray();
        }

        /// <summary>
        /// Taps each buried letter or lantern, the gem shelf's 100 gems bought first: the first one whose overlay shows the
        /// multiply's gem cost asks at its accept in a dialog before spending them, and the dialog's OK pays them for the
        /// multiplied tokens; the other special ones are declined.
        /// </summary>
        static void TapBuriedMultiplyingOnceWithGems(CafeAt cafe, Item[] buried, int gemCost, int multiplier)
        {
            CoreGame game = cafe.scene.game;
            // BuyGems returns the gem count after the shelf's buy, the amount the checks below
            // compare with.
            long gems = CafeStoreHudTests.BuyGems(cafe.scene);
            SpecType token = game.liveEventManager.liveEventSeasonData.eventTokenType;
            foreach (Item item in buried)
            {
                // The tokens before this item's tap.
                long tokens = game.liveEventManager.GetTokenCount(token);
                // The item's view is found by its item and its Button tapped, inside
                // TapDimmedBackground.
                StartTests.TapDimmedBackground(() => cafe.scene.view.GetComponentsInChildren<ItemView>().First(view => view.item == item).GetComponent<UnityEngine.UI.Button>().onClick.Invoke());
                if (UIOverlayController.instance.GetFrontOverlay() is global::Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern.LiveEventLanternCollectOverlay overlay)
                {
                    // Only the first gem-cost overlay finds the gems still unspent; any later one
                    // is declined.
                    if (overlay.Cost.specType == SpecType.GEMS && game.GetResourceCount(SpecType.GEMS) == gems)
                    {
                        // The cost shows the gem icon for gemCost gems.
                        Assert.Equal("Icon_Gem", SharedMiscTests.AssertShowsReward(overlay.uiCost.GetComponentInChildren<UIChestInfo>(), LootData.Chest.ChestGems(gemCost)).rndr.sprite.spriteName);
                        overlay.acceptButton.onClick.Invoke();
                        // The accept spends nothing by itself: it opens a dialog whose OK button
                        // reads the localized OK word.
                        Assert.Equal(gems, game.GetResourceCount(SpecType.GEMS));
                        UIButton ok = Assert.IsType<global::Miraren.UI.UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay()).dialog.acceptButton;
                        Assert.Equal(ScriptLocalization.Word.Ok, ok.buttonText.text);
                        ok.onClick.Invoke();
                        EngineLoop.RunFrame(0.1f);
                        // After OK the gems drop by gemCost and the tokens rise by the multiplier
                        // times the overlay's collected count; at x3, a collected count of 8 adds
                        // 24.
                        Assert.Equal(gems - gemCost, game.GetResourceCount(SpecType.GEMS));
                        Assert.Equal(tokens + multiplier * overlay.collectedCountText.Value, game.liveEventManager.GetTokenCount(token));
                    }
                    else
                    {
                        // Other overlays are declined; either way the overlay closes.
                        overlay.rejectButton.onClick.Invoke();
                    }
                    Assert.False(overlay.isOpen);
                }
                EngineLoop.RunFrame(0.1f);
            }
            // The gems were spent once only.
            Assert.Equal(gems - gemCost, game.GetResourceCount(SpecType.GEMS));
        }

        [Fact]
        public void TC_52_AValentineGuestsTablePaymentBuriesLettersAndWithFourChargesLeftWaitsThreeToFiveMinutes()
        {
            using CafeAt cafe = new CafeAt(2026, 2, 10);
            // The Valentine guest's table payment buried between 9 and 12 letters.
            Item[] letters = GuestPaysAtTable(cafe, "TimeLimitedValentineGuestUnitData", "BuriedValentine");
            Assert.InRange(letters.Length, 9, 12);

            BuffValentines buff = (BuffValentines)BuffLibrary.GetBuffById("BuffValentines");
            // Four charges remain, and the cooldown ends 180 to 300 s from now, three to five
            // minutes.
            Assert.Equal(4, buff.RefreshAndGetVisitCharges(cafe.scene.game));
            Assert.InRange(buff.GetCDUntil(cafe.scene.game) - global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds(), 180, 300);

            // A special letter's x3 for 25 gems asks before the gems go.
            TapBuriedMultiplyingOnceWithGems(cafe, letters, 25, 3);
        }

        [Fact]
        public void TC_53_ALanternGuestsDishPaymentBuriesLanternsTheirTapsPayAndWithTwoChargesLeftWaitsEightToTenMinutes()
        {
            using CafeAt cafe = new CafeAt(2026, 1, 20);
            // The lantern guest's payment buried at least one lantern.
            Item[] lanterns = GuestPaysAtTable(cafe, "TimeLimitedLanternGuestUnitData", "BuriedLantern");
            Assert.NotEmpty(lanterns);

            BuffLanterns buff = (BuffLanterns)BuffLibrary.GetBuffById("BuffLanterns");
            // Two charges remain, and the cooldown ends 480 to 600 s from now, eight to ten
            // minutes.
            Assert.Equal(2, buff.RefreshAndGetVisitCharges(cafe.scene.game));
            Assert.InRange(buff.GetCDUntil(cafe.scene.game) - global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds(), 480, 600);

            // Each lantern tapped pays its tokens; a special one's overlay, its x4 for 60 gems shown, stays open through a tap
            // on the dimmed background (in the dim-tap-to-close cohort) and asks before the player's 60 gems go, and the
            // cafe's locks are let go.
            long tokens = cafe.scene.game.liveEventManager.GetTokenCount(SpecType.LiveEventTokenLantern);
            TapBuriedMultiplyingOnceWithGems(cafe, lanterns, 60, 4);
            // The lanterns' taps paid tokens, and the lantern pickup's tutorial lock is not held.
            Assert.True(cafe.scene.game.liveEventManager.GetTokenCount(SpecType.LiveEventTokenLantern) > tokens);
            Assert.False(cafe.scene.ai.tutorialAI.IsHaveTutorialLockByType("SkyLiveEventLanternGachaController.HandlePickedUpLantern"));
        }

        [Fact]
        public void TC_55_TheWinterGuestComesFrom200StarsUntilTheTokensCoverTheRestOfTheDecoyStore()
        {
            // The engine's random is seeded before the cafe starts, so the draws that follow, the
            // board's among them, repeat from run to run.
            UnityEngine.Random.InitState(1);
            using CafeAt cafe = new CafeAt(2026, 12, 5);
            CoreGame game = cafe.scene.game;
            LiveEventSeasonData season = game.liveEventManager.liveEventSeasonData;
            SkyLiveEventController winter = SkyLiveEventController.GetControllerByEventType(season.eventType);
            // The winter controller runs a decoy event, and the winter guest is eligible with the
            // built stars; 199 stars stop it, 200 bring it back.
            Assert.IsType<SkyLiveEventWinterController>(winter);
            Assert.Equal(LiveEventType.Decoy, winter.GetEventType());
            Assert.Equal(new[] { "WinterSpecialUnitData" }, winter.GetEligibileSpecialUnits(game));
            cafe.SetStars(199);
            Assert.Null(winter.GetEligibileSpecialUnits(game));
            cafe.SetStars(200);

            // The tokens the store still asks for: the cost of each offer not yet bought up to its
            // limit, summed.
            long storeCost = season.eventStore.offerRows.SelectMany(row => row.offers).Where(offer => offer.boughtCount < offer.maxPurchaseCount).Sum(offer => offer.cost.dropCount.RoundToLong());
            // One token short of that, the guest stays eligible; with the last one added it is
            // not, since the tokens now cover the rest of the store.
            game.GrantLoot(LootData.Chest.ChestEventTokenWinter(storeCost - 1));
            Assert.Equal(new[] { "WinterSpecialUnitData" }, winter.GetEligibileSpecialUnits(game));
            game.GrantLoot(LootData.Chest.ChestEventTokenWinter(1));
            Assert.Null(winter.GetEligibileSpecialUnits(game));

            // The Winter guest's board dug to its end by taps (the continue dialog declined): the reward dialog's
            // multiplier, paid with an ad on the first board, is its plain accept.
            Unit guest = BringSpecialGuest(cafe.scene, "WinterSpecialUnitData");
            // The winter guest is brought and accepted, and its board dug until the reward dialog
            // opens.
            TapGuestAndAnswer(cafe.scene, guest, true);
            HarvestSpiceMap map = ((UnitStateWinterGame)guest.unitState).map;
            SpecialGuestWatchAdsOrAltCostDialog rewardDialog = DigToTheRewardDialog(map, MetaManager.MetaView.GetComponentInChildren<HarvestSpiceGameOverlay>().mapView);
            // The tokens before the reward.
            long tokens = game.liveEventManager.GetTokenCount(season.eventTokenType);
            Assert.True(rewardDialog.acceptButton.gameObject.activeSelf);
            rewardDialog.acceptButton.onClick.Invoke();
            // Taps run until the tokens grow.
            CafeProgressionTests.TapScreenUntil(() => game.liveEventManager.GetTokenCount(season.eventTokenType) > tokens);
            // The grant rounds the multiplied count (an odd sum at x1.5 gains its half).
            Assert.Equal(tokens + new global::Miraren.Numeric.SkyNum(map.foundTreasures.Sum(t => t.value) * (double)(float)map.finalTokenMul).RoundToLong(), game.liveEventManager.GetTokenCount(season.eventTokenType));
            // The guest has no state left, and the game's tutorial lock is not held.
            Assert.Null(guest.unitState);
            Assert.False(cafe.scene.ai.tutorialAI.IsHaveTutorialLockByType("BuffWinter.Game"));
        }

        [Fact]
        public void AWinterRewardWhoseAdFindsNoFillIsGrantedUnmultiplied()
        {
            UnityEngine.Random.InitState(1);
            using CafeAt cafe = new CafeAt(2026, 12, 5);
            CoreGame game = cafe.scene.game;
            // 200 stars keep the winter guest eligible.
            cafe.SetStars(200);
            Unit guest = BringSpecialGuest(cafe.scene, "WinterSpecialUnitData");
            TapGuestAndAnswer(cafe.scene, guest, true);
            HarvestSpiceMap map = ((UnitStateWinterGame)guest.unitState).map;
            SpecialGuestWatchAdsOrAltCostDialog rewardDialog = DigToTheRewardDialog(map, MetaManager.MetaView.GetComponentInChildren<HarvestSpiceGameOverlay>().mapView);
            var tokenType = game.liveEventManager.liveEventSeasonData.eventTokenType;
            long tokens = game.liveEventManager.GetTokenCount(tokenType);
            // No network has an ad to show: the multiplier's ad fails, and the found candies' tokens are granted as they are.
            IronSource.Agent.NoFill = true;
            // The ad subworker is left out of the choice with a weight of 0; its weight is saved
            // first.
            global::Miraren.Ads.SkyAdsApplovinSubWorker appLovin = (global::Miraren.Ads.SkyAdsApplovinSubWorker)MetaManager.instance.GetSubManager<global::Miraren.Ads.SkyAdsSubManager>().GetSubWorkerByType(typeof(global::Miraren.Ads.SkyAdsApplovinSubWorker));
            int appLovinWeight = appLovin.weight;
            appLovin.weight = 0;
            // The no-fill flag and the weight are shared, so both are put back in finally.
            try
            {
                rewardDialog.acceptButton.onClick.Invoke();
                // Taps run until the tokens grow.
                CafeProgressionTests.TapScreenUntil(() => game.liveEventManager.GetTokenCount(tokenType) > tokens);
            }
            finally
            {
                IronSource.Agent.NoFill = false;
                appLovin.weight = appLovinWeight;
            }
            // The tokens grow by the plain sum of the found treasures.
            Assert.Equal(tokens + map.foundTreasures.Sum(t => t.value), game.liveEventManager.GetTokenCount(tokenType));
        }

        [Fact]
        public void TC_56_AnEarthBoardCookieTakesTwoDigsOnTheFiveByElevenBoard()
        {
            // A seed whose board has a single (3 hp) cookie.
            UnityEngine.Random.InitState(1);
            using CafeAt cafe = new CafeAt(2026, 4, 20);
            // The earth guest is brought and accepted; its board is five cells wide and eleven
            // high.
            Unit guest = BringSpecialGuest(cafe.scene, "EarthSpecialUnitData");
            TapGuestAndAnswer(cafe.scene, guest, true);
            HarvestSpiceMap map = ((UnitStateEarthGame)guest.unitState).map;
            Assert.Equal(5, map.Width);
            Assert.Equal(11, map.Height);
            HarvestSpiceGameOverlay overlay = MetaManager.MetaView.GetComponentInChildren<HarvestSpiceGameOverlay>();
            Assert.True(overlay.isOpen);

            // The first cell with 3 hp, the cookie.
            Vector2Int digPos = map.grids.SelectMany(column => column).First(grid => grid.hp == 3).pos;
            // One dig leaves it at 1 hp with its view in place; GridViews is indexed row first.
            overlay.OnViewDigRequested(digPos);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(1, map.GetGrid(digPos.x, digPos.y).hp);
            Assert.NotNull(overlay.mapView.GridViews[digPos.y, digPos.x]);
            // The second dig leaves 0 hp and removes the cell's view.
            overlay.OnViewDigRequested(digPos);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(0, map.GetGrid(digPos.x, digPos.y).hp);
            Assert.Null(overlay.mapView.GridViews[digPos.y, digPos.x]);

            // Dug to its end (the continue dialog declined), the board's reward dialog takes the plain reward, and the
            // tokens are granted once the loot is tapped away.
            DigToTheRewardDialog(map, overlay.mapView).rejectButton.onClick.Invoke();
            // Taps run until the first tokens arrive; they equal the treasures' plain sum.
            CafeProgressionTests.TapScreenUntil(() => cafe.scene.game.liveEventManager.GetTokenCount(cafe.scene.game.liveEventManager.liveEventSeasonData.eventTokenType) > 0);
            Assert.Equal(map.foundTreasures.Sum(t => t.value), cafe.scene.game.liveEventManager.GetTokenCount(cafe.scene.game.liveEventManager.liveEventSeasonData.eventTokenType));
            // The earth game's tutorial lock is not held.
            Assert.False(cafe.scene.ai.tutorialAI.IsHaveTutorialLockByType("BuffEarth.Game"));
        }

        [Fact]
        public void AnEventsGuestComesInItsSeasonAndOutsideAnyOnlyTheGuestsThatNeedNoSeason()
        {
            // The entrance's first guest, the built cafe's stars opening all events: the Harvest guest in the Harvest window, and outside
            // any season one that needs none (the events' guests are from 100 on).
            foreach (int month in new[] { 9, 11 })
            {
                using CafeAt cafe = new CafeAt(2026, month, 15);
                // As in BringSpecialGuest, the game is first put past the basic tutorials and the
                // login reward's.
                cafe.scene.game.SetTutorialComplete(global::Miraren.CoreGameSettings.GetSettings().lastBasicTutorialId);
                cafe.scene.game.SetTutorialComplete("LoginReward");
                // Up to 300 frames, 30 s, until the special-guest dispatcher holds a unit.
                for (int i = 0; i < 300 && cafe.scene.ai.aiSpecialUnits.unitIds.Count == 0; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Unit guest = cafe.scene.game.GetUnitByInstanceId(Assert.Single(cafe.scene.ai.aiSpecialUnits.unitIds));
                // In the first of the two months the Harvest season runs and its guest comes; in
                // the other the guest's guestIndex lies between 1 and 99.
                if (month == 9)
                {
                    Assert.Equal("HarvestSpecialUnitData", guest.templateId);
                }
                else
                {
                    Assert.InRange(UnitData.GetUnitById(guest.templateId).guestIndex, 1, 99);
                }
            }
        }

        [Fact]
        public void TC_54_RotatingSixTimesSixtyDegreesGivesTheCellBackAndTappingATreasuresCellsRevealsIt()
        {
            // Any cell from -3 to 3 on each axis comes back after six rotations; one rotation
            // moves (2, 1).
            for (int x = -3; x <= 3; x++)
            {
                for (int y = -3; y <= 3; y++)
                {
                    Assert.Equal(new Vector2Int(x, y), HarvestSpiceUtil.RotateGrid(x, y, 6));
                }
            }
            Assert.NotEqual(new Vector2Int(2, 1), HarvestSpiceUtil.RotateGrid(2, 1, 1));

            // The Harvest guest's board while the Harvest event runs: once the board is laid, taps on a treasure's cookies
            // dig them, and the treasure is revealed when all its cells are at 0 hp.
            UnityEngine.Random.InitState(1);
            using CafeAt cafe = new CafeAt(2026, 9, 15);
            // During the Harvest season its guest is the only eligible one.
            SkyLiveEventController harvest = SkyLiveEventController.GetControllerByEventType(cafe.scene.game.liveEventManager.liveEventSeasonData.eventType);
            Assert.Equal(new[] { "HarvestSpecialUnitData" }, harvest.GetEligibileSpecialUnits(cafe.scene.game));
            // Brought and accepted, the guest's game opens with no close button.
            Unit guest = BringSpecialGuest(cafe.scene, "HarvestSpecialUnitData");
            TapGuestAndAnswer(cafe.scene, guest, true);
            HarvestSpiceMap map = ((UnitStateHarvestSpiceGame)guest.unitState).map;
            HarvestSpiceMapView mapView = MetaManager.MetaView.GetComponentInChildren<HarvestSpiceGameOverlay>().mapView;
            Assert.False(MetaManager.MetaView.GetComponentInChildren<HarvestSpiceGameOverlay>().CloseButton.gameObject.activeInHierarchy);
            // Up to 100 frames until the board takes input.
            for (int i = 0; i < 100 && mapView.IsInputLocked; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The hidden treasure whose cells have the least hp left in total.
            HarvestSpiceTreasure treasure = map.hiddenTreasures.OrderBy(t => t.pos.Sum(pos => map.GetGrid(pos.x, pos.y).hp)).First();
            // Up to ten taps, each on the first of its cells with hp left and followed by ten
            // frames, until it is no longer hidden.
            for (int i = 0; i < 10 && map.hiddenTreasures.Contains(treasure); i++)
            {
                Vector2Int cell = treasure.pos.First(pos => map.GetGrid(pos.x, pos.y).hp > 0);
                mapView.GridViews[cell.y, cell.x].button.onClick.Invoke();
                for (int frame = 0; frame < 10; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
            }
            // Found, its cells are all at 0 hp and its view is gone.
            Assert.Contains(treasure, map.foundTreasures);
            Assert.All(treasure.pos, pos => Assert.Equal(0, map.GetGrid(pos.x, pos.y).hp));
            Assert.Null(mapView.GetTreasureView(treasure.treasureUUID));

            // Out of digs with candies still hidden: the continue dialog's ad button gives three more digs.
            HarvestSpiceMissedCandiesDialog DigAllLeft()
            {
                // While digs are left, up to ten cells that hold no hidden treasure are dug, ten
                // frames after each, so candies are still hidden when the digs run out.
                for (int i = 0; i < 10 && map.numDigsLeft > 0; i++)
                {
                    Vector2Int cell = map.grids.SelectMany(column => column).First(grid => grid.hp > 0 && !map.IsHasHiddenTreasureOnGrid(grid.pos.x, grid.pos.y)).pos;
                    mapView.GridViews[cell.y, cell.x].button.onClick.Invoke();
                    for (int frame = 0; frame < 10; frame++)
                    {
                        EngineLoop.RunFrame(0.1f);
                    }
                }
                // Up to 50 frames until the continue dialog opens; First throws if none did.
                for (int frame = 0; frame < 50 && !MetaManager.MetaView.GetComponentsInChildren<HarvestSpiceMissedCandiesDialog>().Any(dialog => dialog.isOpen); frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                return MetaManager.MetaView.GetComponentsInChildren<HarvestSpiceMissedCandiesDialog>().First(dialog => dialog.isOpen);
            }
            HarvestSpiceMissedCandiesDialog missedDialog = DigAllLeft();
            // The ad button's cost shows the ad icon; taking the ad gives three digs.
            Assert.Equal("Icon_Ads", SharedMiscTests.AssertShowsReward(missedDialog.adsCost.GetComponentInChildren<UIChestInfo>(), LootData.Chest.ChestWatchAd(default)).rndr.sprite.spriteName);
            missedDialog.adsButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(3, map.numDigsLeft);

            // The three digs spent, its gems button asks in a dialog, whose OK pays 60 gems for ten more digs.
            missedDialog = DigAllLeft();
            // Gems bought for the continue below.
            long gems = CafeStoreHudTests.BuyGems(cafe.scene);
            missedDialog.gemsButton.onClick.Invoke();
            // The gems button spends nothing itself; the dialog's accept does, a frame later.
            Assert.Equal(gems, cafe.scene.game.GetResourceCount(SpecType.GEMS));
            Assert.IsType<global::Miraren.UI.UIOverlayDialog>(UIOverlayController.instance.GetFrontOverlay()).dialog.acceptButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.False(missedDialog.isOpen);
            // Ten more digs for 60 gems.
            Assert.Equal(10, map.numDigsLeft);
            Assert.Equal(gems - 60, cafe.scene.game.GetResourceCount(SpecType.GEMS));

            // Those spent and the continue dialog cancelled, the board ends: taking the reward dialog's plain
            // reward grants the candies' tokens, and the guest leaves with its pause and tutorial locks.
            DigAllLeft().cancelButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // The reward dialog of the ended board.
            SpecialGuestWatchAdsOrAltCostDialog rewardDialog = MetaManager.MetaView.GetComponentsInChildren<SpecialGuestWatchAdsOrAltCostDialog>().First(dialog => dialog.isOpen);
            long tokens = cafe.scene.game.liveEventManager.GetTokenCount(SpecType.LIVE_EVENT_TOKEN_HARVEST);
            // The first board's multiplier is paid with an ad: its button is the plain accept.
            Assert.True(rewardDialog.acceptButton.gameObject.activeSelf);
            rewardDialog.acceptButton.onClick.Invoke();
            CafeProgressionTests.TapScreenUntil(() => cafe.scene.game.liveEventManager.GetTokenCount(SpecType.LIVE_EVENT_TOKEN_HARVEST) > tokens);
            // The first board's multiplier is 1.5: the tokens grow by the treasures' sum times
            // 1.5, rounded.
            Assert.Equal(tokens + new global::Miraren.Numeric.SkyNum(map.foundTreasures.Sum(t => t.value) * 1.5).RoundToLong(), cafe.scene.game.liveEventManager.GetTokenCount(SpecType.LIVE_EVENT_TOKEN_HARVEST));
            // The guest has no state left, and the game's tutorial lock is not held.
            Assert.Null(guest.unitState);
            Assert.False(cafe.scene.ai.tutorialAI.IsHaveTutorialLockByType("BuffHarvest.Game"));
        }

        [Fact]
        public void TC_77_ANewPlayersIntroTypesItsLinesATapWhileTypingCompletesTheLineThenMovesToTheNext()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            // A new player's cafe, not the built one, so its intro cutscenes open.
            CoreGameScene scene = StartTests.NewCafeScene();
            CutscenesOverlay overlay = null;
            // Up to 30 frames until the cutscenes overlay exists.
            for (int i = 0; i < 30 && overlay == null; i++)
            {
                EngineLoop.RunFrame(0.1f);
                overlay = MetaManager.MetaView.GetComponentInChildren<CutscenesOverlay>();
            }
            // The first cutscene view and its text component.
            CutsceneView view = overlay.cutscenes[0];
            TMPro.TMP_Text text = view.GetComponent<TMPro.TMP_Text>();
            // The first line starts typing, with the next arrow hidden.
            Assert.True(view.textTyper.IsTyping);
            Assert.False(view.nextArrow.activeSelf);

            // Each line: a tap while it types completes it (the arrow shows), the next tap types the next; the last line's
            // tap closes the intro, and the first guest's tutorial is next.
            for (int line = 0; line < view.textSequence.Length; line++)
            {
                Assert.Equal(line, view.CurTextIndex);
                Assert.True(view.textTyper.IsTyping);
                // A tap on the background while the line types stops the typing and shows the
                // whole line.
                overlay.bgButton.onClick.Invoke();
                Assert.False(view.textTyper.IsTyping);
                Assert.Equal(view.textSequence[line].ToString(), text.text);
                // A short frame later the arrow shows, and the next tap moves on.
                EngineLoop.RunFrame(0.01f);
                Assert.True(view.nextArrow.activeSelf);
                overlay.bgButton.onClick.Invoke();
            }
            // Three lines, then the overlay is closed; a frame on, the first guest's tutorial is
            // current.
            Assert.Equal(3, view.textSequence.Length);
            Assert.False(overlay.isOpen);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("FirstGuest", scene.game.tutorialManager.curTutorial);
            EngineLoop.Reset();
        }
    
        [Fact]
        public void TC_77_OpenOverlayLocksInputThenForceHidesAfterTwoSeconds()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            bool done = false;
            // Opens the intro cutscene prefab from resources; the callback marks the run done.
            MetaManager.instance.StartCoroutine(CutsceneViewUtil.OpenOverlay(new SkyAssetPrefab(AssetLoadType.Resource, "cutscenes", "Intro"), doneCallback: () => done = true));
            UIOverlay overlay = null;
            // About a second of 0.1 s frames; the first overlay under MetaView is kept once found.
            for (float t = 0; t < 1f; t += 0.1f)
            {
                EngineLoop.RunFrame(0.1f);
                overlay ??= MetaManager.MetaView.GetComponentInChildren<UIOverlay>();
            }
            // After that second the overlay is open and input is locked.
            Assert.True(overlay.isOpen);
            Assert.True(TutorialSubViewController.IsInputLocked());
            // About 1.5 s more: input is free again while the overlay is still open.
            for (float t = 0; t < 1.5f; t += 0.1f)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.False(TutorialSubViewController.IsInputLocked());
            Assert.True(overlay.isOpen);
            // Up to about 2.5 s more until the callback runs; the overlay is then closed.
            for (float t = 0; t < 2.5f && !done; t += 0.1f)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(done);
            Assert.False(overlay.isOpen);
            EngineLoop.Reset();
        }
    
        [Fact]
        public void TutorialTapWaitsForTheTargetsClickWithTheHandShownThenCleansUp()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            CoreGameScene scene = StartTests.StartBuiltCafe();
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            // A button on a new object for the hand to point at.
            UnityEngine.UI.Button button = new GameObject("Target").AddComponent<UnityEngine.UI.Button>();
            bool done = false;
            // The coroutine wraps TapWithHand so that done is set only once it finishes.
            scene.StartCoroutine(Run());
            System.Collections.IEnumerator Run()
            {
                yield return TutorialSubViewController.TapWithHand(scene.view, tutorialView, () => button);
                done = true;
            }
            // Two frames: the hand is tapping and the wait goes on.
            EngineLoop.RunFrame(0.1f);
            EngineLoop.RunFrame(0.1f);
            Assert.True(tutorialView.tapPointer.pointer.IsTapping);
            Assert.False(done);

            // The click ends the wait; two frames later the hand has stopped and the button has
            // lost its SelectiveInputTarget.
            button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            EngineLoop.RunFrame(0.1f);
            Assert.True(done);
            Assert.False(tutorialView.tapPointer.pointer.IsTapping);
            Assert.Null(button.GetComponent<SelectiveInputTarget>());
            EngineLoop.Reset();
        }

        [Fact]
        public void TutorialLocksCountPerTypeAndAnUnheldReleaseIsIgnored()
        {
            TutorialAI tutorialAI = new TutorialAI();
            // Two locks of one type.
            tutorialAI.IncTutorialLock("StoryBeat");
            tutorialAI.IncTutorialLock("StoryBeat");
            // Releasing a type that holds no lock is ignored; the one release of StoryBeat leaves
            // one lock.
            tutorialAI.DecTutorialLock("StaffLevelUpDialog");
            tutorialAI.DecTutorialLock("StoryBeat");
            Assert.True(tutorialAI.IsHaveTutorialLockByType("StoryBeat"));
            Assert.Equal(1, tutorialAI.NumTutorialLocks());
            // The second release leaves no lock of any type.
            tutorialAI.DecTutorialLock("StoryBeat");
            Assert.False(tutorialAI.IsHaveTutorialLock());
        }
    
        [Fact]
        public void TC_68_TheCafesMusic02PlaysTwoOrThreeTimesThenTheIntro()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            // A new cafe, and one frame to start its music.
            StartTests.NewCafeScene();
            EngineLoop.RunFrame(1f / 30f);
            // PlayMusic(1000) returns each song played with how long it played, in seconds.
            System.Collections.Generic.List<(string song, int secs)> played = SharedMiscTests.PlayMusic(1000);
            int[] music02 = played.Where(run => run.song == "Music_02").Select(run => run.secs).ToArray();
            // The last may be cut off by the end of the run.
            Assert.True(music02.Length >= 2);
            // Every run of Music_02 but the last lasts 120 or 180 seconds.
            Assert.All(music02.Take(music02.Length - 1), secs => Assert.Contains(secs, new[] { 120, 180 }));
            // A song is followed by the intro exactly when it is Music_02.
            for (int i = 0; i + 1 < played.Count; i++)
            {
                Assert.Equal(played[i].song == "Music_02", played[i + 1].song == "Music_01_Intro");
            }
            EngineLoop.Reset();
        }

        [Fact]
        public void Music02MovesOnByCoinFlipAtLoopTwoAndAlwaysAtLoopThree()
        {
            EngineLoop.Reset();
            // The playlist list is shared, so it is cleared here and again at the end.
            MasterAudio.MusicPlaylists.Clear();
            // Music_02 loops, then the intro, then Music_01 loops.
            MasterAudio.MusicPlaylists.Add(new MasterAudio.Playlist
            {
                playlistName = "Music",
                MusicSettings = new System.Collections.Generic.List<MusicSetting>
                {
                    new MusicSetting { songName = "Music_02", isLoop = true },
                    new MusicSetting { songName = "Music_01_Intro" },
                    new MusicSetting { songName = "Music_01", isLoop = true },
                },
            });
            // The controller's object name and start playlist tie it to the Music playlist; a
            // frame lets it start.
            PlaylistController playlist = new GameObject("PlaylistCtrl_Music").AddComponent<PlaylistController>();
            playlist.startPlaylistName = "Music";
            EngineLoop.RunFrame(0.1f);
            // A fixed seed makes the coin flips repeat.
            UnityEngine.Random.InitState(7);
            int movedOnAtTwo = 0;
            for (int i = 0; i < 40; i++)
            {
                // A fresh MusicController each round, so its loop counts start again.
                MusicController music = new MusicController();
                music.Initialize();
                // Each looped event adds one to Music_02's count, so the first is loop two and the
                // second loop three, where the count reaches 3. The first may queue a song on a
                // coin flip; the change in queue length is added to movedOnAtTwo.
                int queued = playlist.ClipsQueued.Count;
                music.ReceiveEvent("PlaylistSongLooped_Music");
                movedOnAtTwo += playlist.ClipsQueued.Count - queued;
                queued = playlist.ClipsQueued.Count;
                // Loop three always queues one song, the intro.
                music.ReceiveEvent("PlaylistSongLooped_Music");
                Assert.Equal(3, music.loopTimes["Music_02"]);
                Assert.Equal(queued + 1, playlist.ClipsQueued.Count);
                Assert.Equal("Music_01_Intro", playlist.ClipsQueued[playlist.ClipsQueued.Count - 1].songName);
            }
            // Between 10 and 30 of the 40 first events moved on, around half.
            Assert.InRange(movedOnAtTwo, 10, 30);
            MasterAudio.MusicPlaylists.Clear();
            EngineLoop.Reset();
        }

        [Fact]
        public void ASoundPlayedWithAFadeStartsAndItsGroupFadesUp()
        {
            EngineLoop.Reset();
            // A fresh sound controller; the record of played sounds is cleared first.
            SfxController sfx = new SfxController();
            sfx.Initialize();
            MasterAudio.PlayedSounds.Clear();

            // SFX_Rain played with 0.5 as its second argument is the single sound played, in its
            // own group, whose volume reads 1.
            sfx.PlaySound("SFX_Rain", 0.5f);

            Assert.Equal("SFX_Rain", Assert.Single(MasterAudio.PlayedSounds).group);
            Assert.Equal(1f, MasterAudio.GroupVolumes["SFX_Rain"]);
            EngineLoop.Reset();
        }

        /// <summary>
        /// Taps a board's cells (treasures' first) until its reward dialog opens, declining the continue dialog, and returns
        /// that dialog.
        /// </summary>
        static SpecialGuestWatchAdsOrAltCostDialog DigToTheRewardDialog(HarvestSpiceMap map, HarvestSpiceMapView mapView)
        {
            // Up to 300 frames until the reward dialog is open.
            for (int i = 0; i < 300 && !MetaManager.MetaView.GetComponentsInChildren<SpecialGuestWatchAdsOrAltCostDialog>().Any(dialog => dialog.isOpen); i++)
            {
                // An open continue dialog is cancelled, which ends the board.
                HarvestSpiceMissedCandiesDialog continueDialog = MetaManager.MetaView.GetComponentsInChildren<HarvestSpiceMissedCandiesDialog>().FirstOrDefault(dialog => dialog.isOpen);
                continueDialog?.cancelButton.onClick.Invoke();
                // Otherwise, while digs are left and the board takes input, one cell is dug.
                if (continueDialog == null && map.numDigsLeft > 0 && !mapView.IsInputLocked)
                {
                    // Among cells with hp left, ordering by having no hidden treasure puts false
                    // first, so cells over treasures come first.
                    Vector2Int cell = map.grids.SelectMany(column => column).Where(grid => grid.hp > 0).OrderBy(grid => !map.IsHasHiddenTreasureOnGrid(grid.pos.x, grid.pos.y)).First().pos;
                    mapView.GridViews[cell.y, cell.x].button.onClick.Invoke();
                }
                EngineLoop.RunFrame(0.1f);
            }
            // First throws if the dialog never opened.
            return MetaManager.MetaView.GetComponentsInChildren<SpecialGuestWatchAdsOrAltCostDialog>().First(dialog => dialog.isOpen);
        }

        /// <summary>
        /// Taps as the player does: target once the tutorial has routed input to it (its hand is on it).
        /// </summary>
        internal static void TapTutorialTarget(System.Func<Component> target)
        {
            // Up to 60 frames, 6 s, until the target exists and carries SelectiveInputTarget; the
            // target is looked up again each frame, as it may belong to an overlay that opens
            // later.
            for (int i = 0; i < 60 && target()?.GetComponent<SelectiveInputTarget>() == null; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // World objects take a press and a release; anything else is tapped through its
            // Button. A target that never appeared fails the test with a null reference.
            if (target() is SelectableObject worldObject)
            {
                worldObject.OnPointerDown();
                worldObject.OnPointerUp();
            }
            else
            {
                target().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            }
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>
        /// Picks a decor in a slot's list as the player does: the list must show it, and its own cell there is tapped.
        /// </summary>
        internal static void TapDecorCell(DecorPurchaseView purchaseView, string decorId)
        {
            // ScrollTo returns the decor's cell, or null when the list does not show it; the
            // message lists the decor ids the list holds.
            DecorPurchaseCellView cell = purchaseView.ScrollTo(decorId);
            Assert.True(cell != null, decorId + " is not in its slot's list: " + string.Join(", ", purchaseView.DecorTemplateIds));
            cell.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            // After the tap and a frame the tapped decor is the selected one.
            Assert.Equal(decorId, purchaseView.GetSelectedDecorId());
        }

        /// <summary>
        /// Taps the tutorial's full-figure speech bubble once for each message, once it shows the speaker's (waiting up to
        /// 15 s, a dish's cooking).
        /// </summary>
        static void TapSpeechBubble(TutorialSubView tutorialView, params string[] speakers)
        {
            foreach (string speaker in speakers)
            {
                // For each speaker in turn, frames run until the full bubble shows with that
                // speaker; its button is then tapped, and a frame lets the next message come.
                for (int i = 0; i < 900 && !(tutorialView.fullSpeechBubble.isDisplayed && tutorialView.fullSpeechBubble.SpeakerTemplateId == speaker); i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                Assert.True(tutorialView.fullSpeechBubble.isDisplayed);
                tutorialView.fullSpeechBubble.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            }
        }

        /// <summary>
        /// Taps whichever of the tutorial's speech bubbles shows until the condition holds (a long dialog, or one whose
        /// bubbles depend on what shows).
        /// </summary>
        internal static void TapBubblesUntil(TutorialSubView tutorialView, System.Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
            {
                // The full bubble is taken when shown, else the small one; a hidden bubble gets no
                // tap, and each pass runs a frame. After up to 300 passes the condition must hold.
                SpeechBubble bubble = tutorialView.fullSpeechBubble.isDisplayed ? tutorialView.fullSpeechBubble : tutorialView.smallSpeechBubble;
                if (bubble.isDisplayed)
                {
                    bubble.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                }
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Starts a new player's cafe (on the test day unless the test has set its clock, so no live event runs) and taps
        /// what each tutorial points at, from the intro to the farm truck's tutorial (the last basic one).
        /// </summary>
        internal static CoreGameScene TapThroughTheBasicTutorials()
        {
            StartTests.SetGardenTestDay();
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            // A new player's cafe; up to 30 frames until the cutscenes overlay opens with the
            // intro tutorial current.
            CoreGameScene scene = StartTests.NewCafeScene();
            CutscenesOverlay overlay = null;
            for (int i = 0; i < 30 && overlay == null; i++)
            {
                EngineLoop.RunFrame(0.1f);
                overlay = MetaManager.MetaView.GetComponentInChildren<CutscenesOverlay>();
            }
            Assert.True(overlay.isOpen);
            Assert.Equal("IntroCutscenes", scene.game.tutorialManager.curTutorial);

            // The skip and five frames complete the intro; the first guest's tutorial is next.
            overlay.skipButton.onClick.Invoke();
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.False(overlay.isOpen);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("IntroCutscenes"));
            Assert.Equal("FirstGuest", scene.game.tutorialManager.curTutorial);

            // The first guest: the chef and the promoter speak, then the hand leads through the build button, the second
            // table's slot and the farm table's buy button.
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            // The chef's message, then the promoter's two.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "PromoterStaffUnitData", "PromoterStaffUnitData");
            TapTutorialTarget(() => scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button);
            DecorUpgradeView upgradeView = Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay());
            // ScrollTo gives null until the list shows the slot, and TapTutorialTarget keeps
            // waiting.
            TapTutorialTarget(() => upgradeView.ScrollTo("CafeTable2DecorSlotData")?.button);
            DecorPurchaseView purchaseView = Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay());
            TapTutorialTarget(() => purchaseView.buyButton);
            // The farm table was built in the second table's slot.
            Assert.Equal("CafeTable2FarmDecorData", scene.game.GetDecorSlot("CafeTable2DecorSlotData").curDecorId);

            // The guest sits at the new table; its order is taken, and once it has eaten, its acorn is picked up.
            for (int i = 0; i < 100 && scene.game.GetDecorSlot("CafeTable2DecorSlotData").childUnitId <= 0; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            string guestId = scene.game.GetUnitByInstanceId(scene.game.GetDecorSlot("CafeTable2DecorSlotData").childUnitId).GetInstanceId();
            // A tap on the seated guest takes its order; the chef speaks, and the acorn dropped at
            // the table's pickup is tapped up.
            TapTutorialTarget(() => scene.view.GetUnitView(guestId).GetSelectButton());
            TapSpeechBubble(tutorialView, "ChefStaffUnitData");
            TapTutorialTarget(() => scene.view.GetItemView(scene.game.itemsManager.GetItemsByGroupId("CafeTablePickup1-ACORN")[0].GetInstanceId()).GetSelectButton());
            EngineLoop.RunFrame(0.1f);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("FirstGuest"));

            // BuildMenu builds the farm menu the same way, and Promote has the promote button tapped twice.
            Assert.Equal("BuildMenu", scene.game.tutorialManager.curTutorial);
            // BuildMenu: the chef's message, the build button, the menu slot and the buy button.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData");
            TapTutorialTarget(() => scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("CafeMenuDecorSlotData")?.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView)?.buyButton);
            Assert.Equal("CafeMenuFarmDecorData", scene.game.GetDecorSlot("CafeMenuDecorSlotData").curDecorId);
            TapSpeechBubble(tutorialView, "PromoterStaffUnitData");
            // Promote: the promote button twice; a frame later the recipe tutorial is current.
            TapTutorialTarget(() => scene.view.GetSubView<HeadsUpDisplaySubView>().promoteButton.button);
            TapTutorialTarget(() => scene.view.GetSubView<HeadsUpDisplaySubView>().promoteButton.button);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("UnlockRecipe", scene.game.tutorialManager.curTutorial);

            // The recipe tutorial: its guest orders, a tap on the menu decor opens the menu, the recipe's cell its view, whose
            // learn button unlocks it (its ceremony tapped away); the menu is closed and the guest served.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData");
            // The recipe the settings name for the angry-guest tutorial is the one the down kitty
            // guest orders.
            string recipeId = global::Miraren.CoreGameSettings.GetSettings().angryGuestTutorialRecipe;
            Assert.Equal(recipeId, Assert.IsType<UnitStateOrderingFood>(scene.game.GetUnitByTemplateId("DownKittyGuestUnitData").unitState).recipeId);
            // The menu decor, the recipe's cell and its learn button unlock the recipe; the
            // ceremony is closed, then the menu, and after the chef speaks the guest is tapped to
            // be served.
            TapTutorialTarget(() => scene.view.GetDecorSlotView("CafeMenuDecorSlotData").selectableObj);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as CafeMenuView)?.ScrollTo(recipeId)?.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as CafeMenuRecipeView)?.learnButton);
            Assert.True(scene.game.IsRecipeUnlocked(recipeId));
            Assert.IsType<RecipeUnlockCeremony>(UIOverlayController.instance.GetFrontOverlay()).CloseButton.onClick.Invoke();
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as CafeMenuView)?.closeButton);
            TapSpeechBubble(tutorialView, "ChefStaffUnitData");
            TapTutorialTarget(() => scene.view.GetUnitView(scene.game.GetUnitByTemplateId("DownKittyGuestUnitData").GetInstanceId()).GetSelectButton());
            EngineLoop.RunFrame(0.1f);
            // UseOliver: two promoter messages, a tap on the promoter and on its ads button, then
            // four chef messages; the promoter then dances.
            Assert.Equal("UseOliver", scene.game.tutorialManager.curTutorial);
            TapSpeechBubble(tutorialView, "PromoterStaffUnitData", "PromoterStaffUnitData");
            UnitView promoter = scene.view.GetUnitView(scene.game.GetUnitByTemplateId("PromoterStaffUnitData").GetInstanceId());
            TapTutorialTarget(() => promoter.GetSelectButton());
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as StaffPromoterAutoPromoteView)?.watchAdsButton);
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData", "ChefStaffUnitData", "ChefStaffUnitData");
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<UnitStatePromoterDance>(promoter.unit.unitState);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("UseOliver"));

            // UseOliver ended the basic tutorials. The table guide's hand leads to the third table; then the player opens the
            // truck slot's list, taps the farm truck's own cell there (no tutorial picks it) and buys it, and its tutorial has
            // its tips claimed.
            TapTutorialTarget(() => scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button);
            // The third table's slot and its buy button build the farm table there.
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("CafeTable3DecorSlotData")?.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView)?.buyButton);
            Assert.Equal("CafeTable3FarmDecorData", scene.game.GetDecorSlot("CafeTable3DecorSlotData").curDecorId);
            EngineLoop.RunFrame(0.1f);
            // OpenDecorList opens the truck slot's list directly.
            purchaseView = CafeStoreHudTests.OpenDecorList(scene, "CafeTruckDecorSlotData");
            TapDecorCell(purchaseView, "CafeTruckFarmDecorData");
            purchaseView.buyButton.onClick.Invoke();
            Assert.True(scene.game.IsDecorUnlocked("CafeTruckFarmDecorData"));
            // The acorns before the truck's claim.
            long acorns = scene.game.GetResourceCount(SpecType.ACORNS);
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData");
            // The truck and its claim-with-ads button pay its tips.
            TapTutorialTarget(() => scene.view.GetDecorSlotView("CafeTruckDecorSlotData").selectableObj);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as CafeTipsClaimView)?.claimWithAdsButton);
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData");
            EngineLoop.RunFrame(0.1f);
            // The claim paid the truck's backdated tips, more than the one acorn the tutorial gives.
            Assert.True(scene.game.GetResourceCount(SpecType.ACORNS) > acorns + 1);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("FirstClaimTruck"));
            // Input is free at the end.
            Assert.False(TutorialSubViewController.IsInputLocked());
            return scene;
        }

        /// <summary>
        /// Taps through the angry-guest tutorial once its chef speaks (a guest stomped off over a dish not learned): the
        /// chef's words, the menu decor and that dish's cell, whose view is left open.
        /// </summary>
        internal static void TapThroughTheAngryGuest(CoreGameScene scene)
        {
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            // Exactly one unit is angry, and its recipe is not learned.
            UnitStateAngry angry = Assert.IsType<UnitStateAngry>(scene.game.GetAllUnits().Single(u => u.unitState is UnitStateAngry).unitState);
            Assert.False(scene.game.IsRecipeUnlocked(angry.recipeId));
            // The chef's first words take no tap in the frame they open (a tap of play under way).
            tutorialView.fullSpeechBubble.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // A frame, then the chef's two messages; no bubble remains after them.
            EngineLoop.RunFrame(0.1f);
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData");
            Assert.False(tutorialView.fullSpeechBubble.isDisplayed);
            // The menu decor and the recipe's cell; a frame on, the recipe view is in front, the
            // tutorial is complete and input is free.
            TapTutorialTarget(() => scene.view.GetDecorSlotView("CafeMenuDecorSlotData").selectableObj);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as CafeMenuView)?.ScrollTo(angry.recipeId)?.button);
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<CafeMenuRecipeView>(UIOverlayController.instance.GetFrontOverlay());
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("AngryGuest"));
            Assert.False(TutorialSubViewController.IsInputLocked());
        }

        [Fact]
        public void TC_71_ANewPlayerTapsThroughTheChainToUseOliverWhichEndsTheBasicTutorialsAndTheTruckTutorialPaysItsTips()
        {
            CoreGameScene scene = TapThroughTheBasicTutorials();
            // The account's player data records the basic tutorials as done.
            Assert.True(MetaManager.instance.GetSubManager<global::Miraren.Account.PlayerDataSubManager>().GetDbPlayerData().playerDataManager.IsBasicTutorialDone());

            // Played on, a guest orders a dish not learned yet (the recipe tutorial taught the spaghetti) and stomps off
            // angry; the angry-guest tutorial's chef speaks, its hand leads to the menu and to that dish's cell.
            System.IO.StringWriter log = new System.IO.StringWriter();
            // Console output is captured and restored in finally; no exception text may appear in
            // it.
            System.IO.TextWriter stdout = System.Console.Out;
            System.Console.SetOut(log);
            try
            {
                TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
                // Up to 3000 frames, 300 s, until the chef's full bubble shows; each pass closes
                // any front overlay first, or else taps a guest whose current action is ordering
                // food.
                for (int i = 0; i < 3000 && !tutorialView.fullSpeechBubble.isDisplayed; i++)
                {
                    AIUnit ordering = new System.Collections.Generic.List<AIUnit>(scene.ai.unitInstanceToAiUnit.Values).Find(u => u.GetCurAction() is AIActionOrderFood);
                    if (UIOverlayController.instance.GetFrontOverlay() != null)
                    {
                        UIOverlayController.instance.GetFrontOverlay().CloseButton.onClick.Invoke();
                    }
                    else if (ordering != null)
                    {
                        scene.view.GetUnitView(ordering.unit.GetInstanceId()).GetSelectButton().onClick.Invoke();
                    }
                    EngineLoop.RunFrame(0.1f);
                }
                TapThroughTheAngryGuest(scene);
            }
            finally
            {
                System.Console.SetOut(stdout);
            }
            Assert.DoesNotContain("Exception", log.ToString());
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_72_ThePlayerUnlocksTheBakeryBuildsTheHayOvenAndWindmillWhoseTutorialsBakeFeedAndClaimTheFirstFlour()
        {
            CoreGameScene scene = TapThroughTheBasicTutorials();
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            RoomsSubView rooms = scene.view.GetSubView<RoomsSubView>();
            // The right arrow scrolls to the bakery, whose lock view's button unlocks it.
            rooms.roomScroller.rightButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            rooms.GetRoomViewByTemplateId("BakeryRoomData").roomLockView.unlockButton.onClick.Invoke();
            // Three chef messages, the build button and the oven's slot, then four more messages
            // show the oven.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData", "ChefStaffUnitData");
            TapTutorialTarget(() => scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("BakeryOvenDecorSlotData")?.button);
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "PromoterStaffUnitData", "PromoterStaffUnitData", "ChefStaffUnitData");
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("ShowOven"));

            // The player builds the hay oven; the bake tutorial has three breads baked, tapped and stored.
            scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button.onClick.Invoke();
            // The player opens the oven slot's list and buys the hay oven.
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay()).ScrollTo("BakeryOvenDecorSlotData").button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            DecorPurchaseView purchaseView = Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay());
            purchaseView.SelectDecor("BakeryOvenHayDecorData");
            purchaseView.buyButton.onClick.Invoke();
            // Four messages, then a tap on the oven opens its bake view.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData", "PromoterStaffUnitData", "ChefStaffUnitData");
            TapTutorialTarget(() => scene.view.GetDecorSlotView("BakeryOvenDecorSlotData").selectableObj);
            BakeryBakeBreadView oven = Assert.IsType<BakeryBakeBreadView>(UIOverlayController.instance.GetFrontOverlay());
            for (int i = 0; i < 3; i++)
            {
                // The player taps once the stored bread has flown into storage.
                EngineLoop.RunFrame(1f);
                // The bake button counts as a target only once active; the tap button is tapped
                // while it shows, then the collect button once active.
                TapTutorialTarget(() => oven.bakeButton.gameObject.activeSelf ? oven.bakeButton : null);
                while (oven.tapButton.gameObject.activeSelf)
                {
                    TapTutorialTarget(() => oven.tapButton);
                }
                TapTutorialTarget(() => oven.collectBreadButton.gameObject.activeSelf ? oven.collectBreadButton : null);
            }
            // The close button ends the bake tutorial.
            TapTutorialTarget(() => oven.closeButton);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("OvenBakeBread"));

            // The feed tutorial: the hand leads to the staff list (three stars open it), on to the promoter in it.
            HeadsUpDisplaySubView hud = scene.view.GetSubView<HeadsUpDisplaySubView>();
            // Bubbles until the staff button is routed, then the staff list; bubbles until the
            // promoter's cell is routed, then its cell.
            TapBubblesUntil(tutorialView, () => hud.staffManageButton.button.GetComponent<SelectiveInputTarget>() != null);
            TapTutorialTarget(() => hud.staffManageButton.button);
            StaffManageView staffList = Assert.IsType<StaffManageView>(UIOverlayController.instance.GetFrontOverlay());
            TapBubblesUntil(tutorialView, () => staffList.ScrollTo("PromoterStaffUnitData")?.button.GetComponent<SelectiveInputTarget>() != null);
            TapTutorialTarget(() => staffList.ScrollTo("PromoterStaffUnitData")?.button);

            // The promoter's info opens; the hand feeds it the breads, then shows its level and bonus and closes it.
            StaffInfoView info = Assert.IsType<StaffInfoView>(UIOverlayController.instance.GetFrontOverlay());
            // Up to three feeds while breads remain.
            for (int i = 0; i < 3 && scene.game.CountBreads() > 0; i++)
            {
                // The player taps once the bread fed before has flown to the staff (the screen takes no taps till then).
                EngineLoop.RunFrame(1f);
                // The first bread cell of the first visible line of the bread scroller; null until
                // it is there.
                TapTutorialTarget(() => (info.breadScroller.scroller.GetActiveCellView(info.breadScroller.scroller.StartDataIndex) as BreadLineCellView)?.anchorCellViews[0].GetChild<BreadCellView>()?.button);
            }
            // Three messages, bubbles until the close is routed, then the close.
            TapSpeechBubble(tutorialView, "PromoterStaffUnitData", "PromoterStaffUnitData", "ChefStaffUnitData");
            TapBubblesUntil(tutorialView, () => info.closeButton.GetComponent<SelectiveInputTarget>() != null);
            TapTutorialTarget(() => info.closeButton);
            // The player closes the how-to-play overlay.
            UIOverlayController.instance.GetFrontOverlay().CloseButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("OvenFeedBread"));
            Assert.False(TutorialSubViewController.IsInputLocked());
            // Every bread was fed.
            Assert.Equal(0, scene.game.CountBreads());

            // The player builds the hay windmill; its tutorial's hand leads to the windmill and to its flour's claim.
            long flour = scene.game.GetResourceCount(SpecType.Flour);
            // The player opens the windmill slot's list and buys the hay windmill.
            hud.upgradeButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay()).ScrollTo("BakeryWindmillDecorSlotData").button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            purchaseView = Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay());
            purchaseView.SelectDecor("BakeryWindmillHayDecorData");
            purchaseView.buyButton.onClick.Invoke();
            // Two chef messages, the windmill, its claim with ads, then two more messages.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "ChefStaffUnitData");
            TapTutorialTarget(() => scene.view.GetDecorSlotView("BakeryWindmillDecorSlotData").selectableObj);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as BakeryWindmillTipsClaimView)?.claimWithAdsButton);
            TapSpeechBubble(tutorialView, "PromoterStaffUnitData", "ChefStaffUnitData");
            EngineLoop.RunFrame(0.1f);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("FirstClaimWindmill"));
            // The flour count grew.
            Assert.True(scene.game.GetResourceCount(SpecType.Flour) > flour);
            // The player closes the build list; the windmill's soft guide opens no claim of the flour just claimed.
            Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay()).CloseButton.onClick.Invoke();
            // Two seconds of frames: no overlay opens, and input is free.
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Null(UIOverlayController.instance.GetFrontOverlay());
            Assert.False(TutorialSubViewController.IsInputLocked());
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_73_ThePlayerUnlocksTheCampWhoseTutorialsShowTheTentBringTheFirstCamperShowTheLodgeDigTheFirstTreasureAndMakeTheAccountantsSkin()
        {
            CoreGameScene scene = TapThroughTheBasicTutorials();
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            HeadsUpDisplaySubView hud = scene.view.GetSubView<HeadsUpDisplaySubView>();
            RoomsSubView rooms = scene.view.GetSubView<RoomsSubView>();
            // The left arrow scrolls to the camp, whose lock view's button unlocks it; bubbles run
            // until the build button is routed.
            rooms.roomScroller.leftButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            rooms.GetRoomViewByTemplateId("CampRoomData").roomLockView.unlockButton.onClick.Invoke();
            TapBubblesUntil(tutorialView, () => hud.upgradeButton.button.GetComponent<SelectiveInputTarget>() != null);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("UnlockCamp"));
            // The build button, the second tent's slot, a chef message and the buy build the
            // starter tent.
            TapTutorialTarget(() => hud.upgradeButton.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("CampTent2DecorSlotData")?.button);
            TapSpeechBubble(tutorialView, "ChefStaffUnitData");
            Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay()).buyButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("ShowTent"));
            Assert.Equal("CampTent2StarterDecorData", scene.game.GetDecorSlot("CampTent2DecorSlotData").curDecorId);

            // The first camper comes to the tent and is let in; once its stay is over (the clock moved on) it pays.
            System.Func<Component> camper = () => scene.game.unitsManager.units.Values.Where(unit => unit.templateId == "CampingRabbitGuestUnitData")
                .Select(unit => scene.view.GetUnitView(unit.GetInstanceId())?.GetSelectButton()).FirstOrDefault(button => button?.GetComponent<SelectiveInputTarget>() != null);
            // The clock is moved a day on below and restored in finally.
            System.TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            try
            {
                // Bubbles until a camper's button is routed, then the camper is tapped and let in.
                TapBubblesUntil(tutorialView, () => camper() != null);
                TapTutorialTarget(camper);
                EngineLoop.RunFrame(0.1f);
                // A day on, the stay is over; the camper's routed button is tapped again and it
                // pays.
                global::Miraren.ServerTimeSubManager.serverOffset += System.TimeSpan.FromDays(1);
                TapBubblesUntil(tutorialView, () => camper() != null);
                TapTutorialTarget(camper);
                TapBubblesUntil(tutorialView, () => scene.game.tutorialManager.IsTutorialComplete("FirstCamper"));
                // The lodge's tutorial leads to the lodge, whose requirement the icebreaker explains.
                TapTutorialTarget(() => hud.upgradeButton.button);
                // The lodge's slot in the build list; bubbles until the lodge tutorial is
                // complete.
                TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("CampLodgeDecorSlotData")?.button);
                TapBubblesUntil(tutorialView, () => scene.game.tutorialManager.IsTutorialComplete("ShowLodge"));
            }
            finally
            {
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
            }

            // The chapter it starts shows its rewards, which a tap closes; then the player builds the lodge, as the tutorial showed.
            long spades = scene.game.GetResourceCount(SpecType.SPADE);
            // One touch begins in a frame and ends, then up to 12 frames until no overlay is left.
            Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
            EngineLoop.RunFrame(0.1f);
            Input.touches = new Touch[0];
            for (int i = 0; i < 12 && UIOverlayController.instance.GetFrontOverlay() != null; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // The player builds the lodge from the build list.
            hud.upgradeButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<DecorUpgradeView>(UIOverlayController.instance.GetFrontOverlay()).ScrollTo("CampLodgeDecorSlotData").button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay()).buyButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);

            // The built lodge starts the treasure hunt's tutorial: the hand leads to the lodge and its first dig spot.
            System.Func<Component> lodge = () => scene.view.GetDecorSlotView("CampLodgeDecorSlotData").selectableObj;
            // Bubbles until the lodge is routed.
            TapBubblesUntil(tutorialView, () => lodge().GetComponent<SelectiveInputTarget>() != null);
            // Before its hand the tutorial has topped up the spades, fewer than three, by two, so the first dig can be paid.
            Assert.True(spades < 3);
            // The tutorial added two spades to the fewer than three held.
            Assert.Equal(spades + 2, scene.game.GetResourceCount(SpecType.SPADE));
            TapTutorialTarget(lodge);
            // The treasure hunt opens; the routed dig spot is tapped, its overlays closed, and
            // bubbles run until the hunt tutorial is done.
            TreasureHuntOverlay hunt = Assert.IsType<TreasureHuntOverlay>(UIOverlayController.instance.GetFrontOverlay());
            System.Func<Component> digSpot = () => hunt.mapView.digSpotViews.Select(spot => spot.button).FirstOrDefault(button => button.GetComponent<SelectiveInputTarget>() != null);
            TapBubblesUntil(tutorialView, () => digSpot() != null);
            TapTutorialTarget(digSpot);
            // Up to ten front overlays are closed, a frame after each.
            for (int i = 0; i < 10 && UIOverlayController.instance.GetFrontOverlay() != null; i++)
            {
                UIOverlayController.instance.GetFrontOverlay().CloseButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            }
            TapBubblesUntil(tutorialView, () => scene.game.tutorialManager.IsTutorialComplete("TreasureHunt"));

            // The skin's tutorial leads through the staff list to the accountant, its skins tab and the skin whose shards
            // the dig gave.
            Assert.Equal("UnlockSkin", scene.game.tutorialManager.curTutorial);
            // The staff list, the accountant's cell, its skins tab and the French skin's cell; the
            // dig gave 80 of its shards.
            TapTutorialTarget(() => hud.staffManageButton.button);
            StaffManageView staffList = Assert.IsType<StaffManageView>(UIOverlayController.instance.GetFrontOverlay());
            TapBubblesUntil(tutorialView, () => staffList.ScrollTo("AccountantStaffUnitData")?.button.GetComponent<SelectiveInputTarget>() != null);
            TapTutorialTarget(() => staffList.ScrollTo("AccountantStaffUnitData")?.button);
            StaffInfoView info = Assert.IsType<StaffInfoView>(UIOverlayController.instance.GetFrontOverlay());
            TapBubblesUntil(tutorialView, () => info.tabWidget.tabBar.GetTabToggle((int)StaffInfoView.TabType.Skin).GetComponent<SelectiveInputTarget>() != null);
            TapTutorialTarget(() => info.tabWidget.tabBar.GetTabToggle((int)StaffInfoView.TabType.Skin));
            TapTutorialTarget(() => info.skinScroller.ScrollTo("AccountantFrenchSkinData")?.button);
            Assert.Equal(80, scene.game.CountSkinShards("AccountantFrenchSkinData"));

            // The shards make the skin, which the accountant wears; the lists close, the skin's ceremony shows (the player
            // closes it) and the icebreaker speaks.
            TapTutorialTarget(() => Assert.IsType<SkinInfoView>(UIOverlayController.instance.GetFrontOverlay()).upgradeButton);
            // The upgrade made the skin: the accountant wears it and its shards are spent.
            Assert.Equal("AccountantFrenchSkinData", scene.game.staffManager.Get("AccountantStaffUnitData").skinId);
            Assert.Equal(0, scene.game.CountSkinShards("AccountantFrenchSkinData"));
            // The ceremony closed, two icebreaker messages end the skin tutorial with input free.
            Assert.IsType<SkinUnlockCeremony>(UIOverlayController.instance.GetFrontOverlay()).CloseButton.onClick.Invoke();
            TapSpeechBubble(tutorialView, "IcebreakerStaffUnitData", "IcebreakerStaffUnitData");
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("UnlockSkin"));
            Assert.False(TutorialSubViewController.IsInputLocked());

            // The accountant's info again: its skins tab, shown again after the buffs, still lists every skin.
            hud.staffManageButton.button.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.IsType<StaffManageView>(UIOverlayController.instance.GetFrontOverlay()).ScrollTo("AccountantStaffUnitData").button.onClick.Invoke();
            info = Assert.IsType<StaffInfoView>(UIOverlayController.instance.GetFrontOverlay());
            // Skins, buffs and skins again, with a second of frames after each tab; every skin id
            // has a cell view.
            foreach (StaffInfoView.TabType tab in new[] { StaffInfoView.TabType.Skin, StaffInfoView.TabType.Buffs, StaffInfoView.TabType.Skin })
            {
                info.tabWidget.tabBar.GetTabToggle((int)tab).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(1f);
            }
            Assert.Equal(info.skinScroller.SkinIds.Count, info.skinScroller.GetComponentsInChildren<SkinManageCellView>().Length);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_75_AfterTheBasicTutorialsTheFirstSpecialGuestIsErika()
        {
            CoreGameScene scene = TapThroughTheBasicTutorials();
            // Up to 600 frames, 60 s, until a special guest comes; it is the one the settings
            // name, and the login reward's tutorial is not done yet.
            for (int i = 0; i < 600 && scene.ai.aiSpecialUnits.unitIds.Count == 0; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Unit erika = scene.game.GetUnitByInstanceId(Assert.Single(scene.ai.aiSpecialUnits.unitIds));
            Assert.Equal(global::Miraren.CoreGameSettings.GetSettings().erikaSpecialUnitId, erika.templateId);
            Assert.False(scene.game.tutorialManager.IsTutorialComplete("LoginReward"));
            // Erika waits for her tap; it starts the login reward's tutorial, whose dialog leads to its confirm dialog and the reward screen.
            for (int i = 0; i < 300 && !(erika.unitState is UnitStateSpecialWaitForClick); i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            // Once it waits for a tap, the guest is tapped and nine messages from it and the
            // promoter are tapped through.
            scene.view.GetUnitView(erika.GetInstanceId()).GetSelectButton().onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            TapSpeechBubble(tutorialView, "ErikaSpecialUnitData", "PromoterStaffUnitData", "ErikaSpecialUnitData", "ErikaSpecialUnitData", "PromoterStaffUnitData",
                "ErikaSpecialUnitData", "PromoterStaffUnitData", "PromoterStaffUnitData", "PromoterStaffUnitData");
            // With the account in the dim-tap-to-close cohort, the confirm's close opens the reward screen; while its reward
            // can be claimed the screen shows no close button, and a tap on the dimmed background leaves it open.
            UIOverlay confirm = UIOverlayController.instance.GetFrontOverlay();
            // The confirm's close and a frame run inside TapDimmedBackground.
            StartTests.TapDimmedBackground(() =>
            {
                confirm.CloseButton.onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
            });
            LoginRewardOverlay rewards = Assert.IsType<LoginRewardOverlay>(UIOverlayController.instance.GetFrontOverlay());
            Assert.False(rewards.CloseButton.gameObject.activeInHierarchy);
            // The reward flies onto the first day.
            for (int i = 0; i < 20; i++)
            {
                // Two seconds of frames let the reward fly in.
                EngineLoop.RunFrame(0.1f);
            }
            // The acorns before the first day's claim.
            long acorns = scene.game.GetResourceCount(SpecType.ACORNS);
            Assert.True(rewards.anchorDayViews[0].GetChild<LoginRewardDayView>().claimButton.gameObject.activeInHierarchy);
            // The first day's claim and three seconds of frames add 500 acorns, show the close
            // panel, complete the tutorial and clear the guest's state.
            rewards.anchorDayViews[0].GetChild<LoginRewardDayView>().claimButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            for (int i = 0; i < 30; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.Equal(acorns + 500, scene.game.GetResourceCount(SpecType.ACORNS));
            Assert.True(rewards.closeButtonPanel.activeSelf);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("LoginReward"));
            Assert.Null(erika.unitState);
            // Claimed, the screen shows its close, and the background tap closes it.
            MetaManager.MetaView.GetSubView<OverlayTapToClose>().tapCatcher.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // The tap catcher's button closed the screen.
            Assert.Null(UIOverlayController.instance.GetFrontOverlay());

            // A day on, the next day's reward is due: the soft guide opens the reward screen, whose claim the player taps.
            System.TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            // The clock is moved a day on and put back in finally.
            try
            {
                global::Miraren.ServerTimeSubManager.serverOffset += System.TimeSpan.FromDays(1);
                // The take-orders guide, running, points at waiting guests: the player takes their orders until the nudge comes
                // (the account in the cohort) and taps the background behind the reward screen, which stays open. A guest taken
                // may stomp off over a dish not learned: the angry-guest tutorial's chef speaks over the locked input, and the
                // player taps through it and closes the dish's view and the menu it leaves open.
                StartTests.TapDimmedBackground(() =>
                {
                    // Up to 300 passes until the reward screen is in front: the angry-guest
                    // tutorial when its chef speaks, else the front overlay's close, else a tap on
                    // the first guest whose button is routed.
                    for (int i = 0; i < 300 && !(UIOverlayController.instance.GetFrontOverlay() is LoginRewardOverlay); i++)
                    {
                        if (tutorialView.fullSpeechBubble.isDisplayed)
                        {
                            TapThroughTheAngryGuest(scene);
                        }
                        else if (UIOverlayController.instance.GetFrontOverlay() != null)
                        {
                            UIOverlayController.instance.GetFrontOverlay().CloseButton.onClick.Invoke();
                        }
                        else
                        {
                            Component guest = scene.game.unitsManager.units.Values.Select(unit => scene.view.GetUnitView(unit.GetInstanceId())?.GetSelectButton())
                                .FirstOrDefault(button => button?.GetComponent<SelectiveInputTarget>() != null);
                            guest?.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        }
                        EngineLoop.RunFrame(0.1f);
                    }
                });
                // The screen is in front; two seconds of frames, then the second day's claim and
                // three more seconds.
                rewards = Assert.IsType<LoginRewardOverlay>(UIOverlayController.instance.GetFrontOverlay());
                for (int i = 0; i < 20; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                rewards.anchorDayViews[1].GetChild<LoginRewardDayView>().claimButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                for (int i = 0; i < 30; i++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                // The second day's claim sets claimedIndex to 1; the close panel shows, and the
                // tap catcher closes the screen.
                Assert.Equal(1, scene.game.GetLoginReward(rewards.LoginRewardId, false).claimedIndex);
                Assert.True(rewards.closeButtonPanel.activeSelf);
                MetaManager.MetaView.GetSubView<OverlayTapToClose>().tapCatcher.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                EngineLoop.RunFrame(0.1f);
                Assert.Null(UIOverlayController.instance.GetFrontOverlay());
                // The nudge has ended: the units run again (a guest's wait for its order grows).
                AIActionOrderFood order = scene.ai.unitInstanceToAiUnit.Values.Select(unit => unit.GetCurAction()).OfType<AIActionOrderFood>().First();
                // One frame must add to the first ordering guest's wait.
                float waited = order.waitingForOrderSec;
                EngineLoop.RunFrame(0.1f);
                Assert.True(order.waitingForOrderSec > waited);
                Assert.False(TutorialSubViewController.IsInputLocked());
            }
            finally
            {
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
            }
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_74_ThePlayerUnlocksTheSanctuaryAndItsTutorialHasTheFirstHatcheryBuilt()
        {
            CoreGameScene scene = TapThroughTheBasicTutorials();
            global::Miraren.CoreGameSettings settings = global::Miraren.CoreGameSettings.GetSettings();
            RoomsSubView rooms = scene.view.GetSubView<RoomsSubView>();
            // Two right arrows and a frame scroll to the sanctuary, which its lock button unlocks.
            rooms.roomScroller.rightButton.onClick.Invoke();
            rooms.roomScroller.rightButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(settings.sanctuaryRoomId, scene.game.CurRoomId);
            rooms.GetRoomViewByTemplateId(settings.sanctuaryRoomId).roomLockView.unlockButton.onClick.Invoke();
            Assert.True(scene.game.IsRoomUnlocked(settings.sanctuaryRoomId));
            // Eleven messages, the build button, the hatchery's slot, one more message and the buy
            // build the farm hatchery.
            TapSpeechBubble(scene.view.GetSubView<TutorialSubView>(), "GodmotherStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData", "ChefStaffUnitData",
                "GodmotherStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData", "ChefStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData");
            TapTutorialTarget(() => scene.view.GetSubView<HeadsUpDisplaySubView>().upgradeButton.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("SanctuaryHatchery1DecorSlotData")?.button);
            TapSpeechBubble(scene.view.GetSubView<TutorialSubView>(), "GodmotherStaffUnitData");
            Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay()).buyButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("SanctuaryHatchery1FarmDecorData", scene.game.GetDecorSlot(settings.sanctuaryHatchery1DecorSlotId).curDecorId);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("UnlockSanctuary"));

            // The egg now in the hatchery asks for sweets: the egg tutorial has the first pot built.
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            // The godmother's bubbles (and the guide's small one on the egg's cost, where it shows) are tapped away until the
            // hand is on the upgrade button.
            HeadsUpDisplaySubView hud = scene.view.GetSubView<HeadsUpDisplaySubView>();
            // The guide's small bubble is on the egg's cost, whose requirements' background (with the cost's rows, the sweets
            // the egg asks for) its highlight and arrow point at.
            TapBubblesUntil(tutorialView, () => tutorialView.smallSpeechBubble.isDisplayed);
            // The egg-cost icon shown by the hatchery's decor view.
            GameObject costIcon = scene.view.GetDecorSlotView(settings.sanctuaryHatchery1DecorSlotId).GetDecorViewComp<DecorViewCompSanctuaryHatcheryEggCost>().iconInstance;
            Transform reqs = costIcon.transform.Find("Reqs/BGContainer");
            Assert.NotNull(reqs);
            // One cost row per requirement of the egg's state.
            Assert.Equal((scene.game.GetDecorSlot(settings.sanctuaryHatchery1DecorSlotId).decorSlotState as DecorSlotStateEgg).req.Length,
                costIcon.GetComponent<UIObjectPool>().GetActiveObjects<CraftItemCost>().Count);
            // The private target field is read by reflection: the single highlight and the single
            // arrow's follower must both follow the requirements' background.
            System.Reflection.FieldInfo followed = typeof(RectTransformFollow).GetField("target", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.Same(reqs, followed.GetValue(Assert.Single(tutorialView.highlightPool.GetActiveObjects<RectTransformFollow>())));
            Assert.Same(reqs, followed.GetValue(Assert.Single(tutorialView.arrowPool.GetActiveObjects<TutorialArrow>()).transformFollow));
            // Bubbles until the build button is routed, then the first pot is built.
            TapBubblesUntil(tutorialView, () => hud.upgradeButton.button.GetComponent<SelectiveInputTarget>() != null);
            TapTutorialTarget(() => hud.upgradeButton.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("SanctuaryPot1DecorSlotData")?.button);
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData", "GodmotherStaffUnitData");
            Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay()).buyButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("SanctuaryPot1FarmDecorData", scene.game.GetDecorSlot(settings.sanctuaryPot1DecorSlotId).curDecorId);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("FirstEgg"));
            // The story after the egg shows its rewards, tapped away; then the pot tutorial has sugar grown, sped up and
            // harvested.
            for (int i = 0; i < 60 && !tutorialView.fullSpeechBubble.isDisplayed; i++)
            {
                // A touch begins and ends over two frames, up to 60 times, until the full bubble
                // shows.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            // Seven messages, then the pot, sugar's cell, grow, two messages, the pot's speed-up
            // with ads and the pot again to harvest.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData",
                "ChefStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData");
            TapTutorialTarget(() => scene.view.GetDecorSlotView(settings.sanctuaryPot1DecorSlotId).selectableObj);
            GrowItemMenuOverlay grow = Assert.IsType<GrowItemMenuOverlay>(UIOverlayController.instance.GetFrontOverlay());
            TapTutorialTarget(() => grow.scroller.ScrollTo("SugarGrowItemData")?.button);
            TapTutorialTarget(() => grow.growButton);
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData", "GodmotherStaffUnitData");
            TapTutorialTarget(() => scene.view.GetDecorSlotView(settings.sanctuaryPot1DecorSlotId).selectableObj);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as SpeedUpActionDialog)?.watchAdsButton);
            TapTutorialTarget(() => scene.view.GetDecorSlotView(settings.sanctuaryPot1DecorSlotId).selectableObj);
            // One message, then the first maker is built from the list.
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData");
            TapTutorialTarget(() => hud.upgradeButton.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("SanctuaryMaker1DecorSlotData")?.button);
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData");
            Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay()).buyButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("SanctuaryMaker1FarmDecorData", scene.game.GetDecorSlot(settings.sanctuaryMaker1DecorSlotId).curDecorId);
            // The candy tutorial has a ring candy made, sped up and collected, and the second maker built.
            for (int i = 0; i < 60 && !tutorialView.fullSpeechBubble.isDisplayed; i++)
            {
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            // Nine messages, the maker, ring candy's cell, craft, the first slot, its speed-up
            // with ads and its collect once active.
            TapSpeechBubble(tutorialView, "ChefStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData",
                "GodmotherStaffUnitData", "ChefStaffUnitData", "GodmotherStaffUnitData", "GodmotherStaffUnitData");
            TapTutorialTarget(() => scene.view.GetDecorSlotView(settings.sanctuaryMaker1DecorSlotId).selectableObj);
            CandyItemMenuOverlay candy = Assert.IsType<CandyItemMenuOverlay>(UIOverlayController.instance.GetFrontOverlay());
            TapTutorialTarget(() => candy.scroller.ScrollTo("RingCandyItemData")?.button);
            TapTutorialTarget(() => candy.craftButton);
            TapTutorialTarget(() => candy.slotViews[0].itemButton);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as SpeedUpActionDialog)?.watchAdsButton);
            TapTutorialTarget(() => candy.slotViews[0].collectButton.gameObject.activeSelf ? candy.slotViews[0].collectButton : null);
            // One message, then the second maker is built.
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData");
            TapTutorialTarget(() => hud.upgradeButton.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView)?.ScrollTo("SanctuaryMaker2DecorSlotData")?.button);
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData");
            Assert.IsType<DecorPurchaseView>(UIOverlayController.instance.GetFrontOverlay()).buyButton.onClick.Invoke();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("SanctuaryMaker2FarmDecorData", scene.game.GetDecorSlot(settings.sanctuaryMaker2DecorSlotId).curDecorId);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("FirstCandy"));
            // The choc tutorial has the missing clovers refilled, a dark chocolate made, sped up and collected.
            for (int i = 0; i < 60 && !tutorialView.fullSpeechBubble.isDisplayed; i++)
            {
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            // One message, the second maker, dark chocolate's cell, craft, two messages, refill,
            // the first slot, its speed-up with ads and its collect once active; a frame later the
            // barn holds one dark chocolate.
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData");
            TapTutorialTarget(() => scene.view.GetDecorSlotView(settings.sanctuaryMaker2DecorSlotId).selectableObj);
            ChocItemMenuOverlay choc = Assert.IsType<ChocItemMenuOverlay>(UIOverlayController.instance.GetFrontOverlay());
            TapTutorialTarget(() => choc.scroller.ScrollTo("DarkChocItemData")?.button);
            TapTutorialTarget(() => choc.craftButton);
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData", "GodmotherStaffUnitData");
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as SanctuaryMissingIngredientsDialog)?.refillButton);
            TapTutorialTarget(() => choc.slotViews[0].itemButton);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as SpeedUpActionDialog)?.watchAdsButton);
            TapTutorialTarget(() => choc.slotViews[0].collectButton.gameObject.activeSelf ? choc.slotViews[0].collectButton : null);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(1, scene.game.GetBarnItemCount("DarkChocItemData"));
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("FirstChoc"));
            // The egg, its sweets given, hatches: the hatch tutorial has it tapped and hatched, and its rewards tapped away.
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData");
            // The hatchery and its hatch button; then touches until the hatch tutorial is
            // complete.
            TapTutorialTarget(() => scene.view.GetDecorSlotView(settings.sanctuaryHatchery1DecorSlotId).selectableObj);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as SanctuaryHatchEggOverlay)?.hatchButton);
            for (int i = 0; i < 60 && !scene.game.tutorialManager.IsTutorialComplete("HatchEgg"); i++)
            {
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("HatchEgg"));
            // The decors built from the list stand in their slots' views, and the fence, built with the sanctuary, in its own
            // with its roster button.
            foreach (string slotId in new[] { settings.sanctuaryHatchery1DecorSlotId, settings.sanctuaryPot1DecorSlotId, settings.sanctuaryMaker1DecorSlotId, settings.sanctuaryMaker2DecorSlotId })
            {
                // Each slot's view shows the decor its model slot holds.
                Assert.Equal(scene.game.GetDecorSlot(slotId).curDecorId, scene.view.GetDecorSlotView(slotId).CurDecorId);
            }
            // The fence's view has its roster button component.
            DecorView fence = scene.view.GetDecorSlotView(settings.sanctuaryFenceDecorSlotId);
            Assert.Equal(scene.game.GetDecorSlot(settings.sanctuaryFenceDecorSlotId).curDecorId, fence.CurDecorId);
            Assert.NotNull(fence.GetDecorViewComp<DecorViewCompSanctuaryFenceButton>());
            // The godmother summons the first fairy: the fence opens the roster, its cell the fairy's info, whose button
            // unlocks it; the fairy's dialog is tapped away.
            TapSpeechBubble(tutorialView, "GodmotherStaffUnitData");
            // The fence, the Yang fairy's cell and its upgrade button unlock the fairy; bubbles
            // run until the summon tutorial is complete.
            TapTutorialTarget(() => scene.view.GetDecorSlotView(settings.sanctuaryFenceDecorSlotId).selectableObj);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as FairyManageOverlay)?.scroller.ScrollTo("YangFairyUnitData")?.button);
            TapTutorialTarget(() => (UIOverlayController.instance.GetFrontOverlay() as FairyInfoView)?.upgradeButton);
            Assert.True(scene.game.fairyManager.IsFairyUnlocked("YangFairyUnitData"));
            TapBubblesUntil(tutorialView, () => scene.game.tutorialManager.IsTutorialComplete("SummonFairy"));
            // The chapter it starts shows its rewards, tapped away.
            for (int i = 0; i < 60 && TutorialSubViewController.IsInputLocked(); i++)
            {
                // Touches until input is free; then no overlay is in front.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                EngineLoop.RunFrame(0.1f);
                Input.touches = new Touch[0];
                EngineLoop.RunFrame(0.1f);
            }
            Assert.False(TutorialSubViewController.IsInputLocked());
            Assert.Null(UIOverlayController.instance.GetFrontOverlay());
            // The grow menu remembers the sugar for the process; a later test's new pot opens on its first seed.
            GrowItemMenuOverlay.LastSelectedItemId = null;
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_62_ACostThatCannotBePaidThrowsAndDeductsNothing()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = StartTests.StartBuiltCafe();
            CoreGame game = scene.game;
            // The acorns the built cafe starts with; 30 more are granted.
            long start = game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS);
            game.GrantLoot(LootData.Chest.ChestAcorn(30));
            Assert.Equal(start + 30, game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS));

            // A cost of start + 50 is more than the start + 30 held: it throws UnityException and
            // the count stays.
            Assert.Throws<UnityException>(() => game.ConsumeCost(LootData.Chest.ChestAcorn(start + 50)));
            Assert.Equal(start + 30, game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS));
            // A null cost counts as affordable.
            Assert.True(game.IsHaveEnough((LootData.Chest)null));

            // Paying exactly what is held leaves 0.
            game.ConsumeCost(LootData.Chest.ChestAcorn(start + 30));
            Assert.Equal(0, game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_60_APermanentBuyCountsForAHundredYearsAndTheDailyWindowStartsAtSevenUtc()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = StartTests.StartBuiltCafe();
            // The clock offset is restored in finally.
            System.TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            try
            {
                // The permanent oven offer's purchase.
                SkyOfferController.GetControllerByOfferId("PermanentOvenSpace").OnOfferPurchased(scene.game);
                // Seconds from now to the cooldown's end: 3153600000 is 100 × 365 × 86400, a
                // hundred years of 365 days, with 5 s of slack for time passed.
                long cdSec = (long)(scene.game.generalStoreManager.GetCD("PermanentOvenSpace", SkyOfferController.PERMANENT_OFFER_BUY_CD) - global::Miraren.ServerTimeSubManager.serverTimeUtc).TotalSeconds;
                Assert.InRange(cdSec, 3153600000L - 5, 3153600000L);
                // The purchase counts once.
                Assert.Equal(1, scene.game.generalStoreManager.GetPurchaseCount("PermanentOvenSpace", SkyOfferController.PERMANENT_OFFER_BUY_CD));

                // The clock at 03:00 UTC.
                System.DateTimeOffset threeUtc = new System.DateTimeOffset(2026, 3, 10, 3, 0, 0, System.TimeSpan.Zero);
                global::Miraren.ServerTimeSubManager.serverOffset = threeUtc - System.DateTimeOffset.UtcNow;
                global::Miraren.TravellersCafe.SkySpecialOfferSet daily = SkyOfferController.GetControllerByOfferId("SeasonalDailyChef").Generate(scene.game);
                // Before 07:00 UTC, the daily window began at 07:00 UTC the day before.
                Assert.Equal(new System.DateTimeOffset(2026, 3, 9, 7, 0, 0, System.TimeSpan.Zero), daily.start);
            }
            finally
            {
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
                EngineLoop.Reset();
            }
        }
    }
}
