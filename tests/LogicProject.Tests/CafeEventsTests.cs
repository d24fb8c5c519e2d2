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
using RedBlueGames.Tools.TextTyper;
using UnityEngine;
using UnityEngine.StandIn;
using System.Linq;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View.LiveEvent.GachaPlanes;
using Xunit;

namespace LogicProject.Tests
{
    public class CafeEventsTests
    {
        /// <summary>
        /// The cafe start at that server time, with that many stars from the first table's perks (taken off again by Dispose).
        /// </summary>
        sealed class CafeAt : System.IDisposable
        {
            readonly System.TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            readonly LootData.Chest stars;
            public readonly CoreGameScene scene;

            public CafeAt(int year, int month, int day, int starCount)
            {
                EngineLoop.Reset();
                SetTime(new System.DateTimeOffset(year, month, day, 0, 0, 0, System.TimeSpan.Zero));
                new GameObject("MetaManager").AddComponent<MetaManager>();
                scene = new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
                stars = new LootData.Chest(SpecType.Star, starCount);
                DecorData.GetDecorById("CafeTable1Decor").perks.Add(stars);
                scene.game.partialPerkCache.Clear();
                EngineLoop.RunFrame(0.3f);
            }

            public void SetStars(int starCount)
            {
                stars.dropCount = starCount;
                scene.game.partialPerkCache.Clear();
            }

            public void SetTime(System.DateTimeOffset now) => global::Miraren.ServerTimeSubManager.serverOffset = now - System.DateTimeOffset.UtcNow;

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
            using CafeAt cafe = new CafeAt(2026, 1, 20, 600);
            CoreGame game = cafe.scene.game;
            Assert.Equal("GachaLantern_2026", game.liveEventManager.liveEventSeasonData?.id);
            HeadsUpDisplaySubView hud = cafe.scene.view.GetSubView<HeadsUpDisplaySubView>();
            Assert.True(hud.anchorLiveEventNotify.hasChild);

            long endAt = game.liveEventManager.liveEventSeasonData.endAt;
            cafe.SetTime(new System.DateTimeOffset(2026, 2, 8, 0, 0, 0, System.TimeSpan.Zero));
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("GachaLantern_2026", game.liveEventManager.liveEventSeasonData.id);
            cafe.SetTime(System.DateTimeOffset.FromUnixTimeSeconds(endAt + 604800 - 60));
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("GachaLantern_2026", game.liveEventManager.liveEventSeasonData.id);
            cafe.SetTime(System.DateTimeOffset.FromUnixTimeSeconds(endAt + 604800));
            EngineLoop.RunFrame(0.3f);
            Assert.Equal("Valentine_2026", game.liveEventManager.liveEventSeasonData.id);
            Assert.Equal("Valentine_2026", hud.anchorLiveEventNotify.GetChild<HudNotificationView>().Id);
        }
        /// <summary>
        /// Clicks the HUD's event notice (its view event) and runs frames until the overlay it opens is found.
        /// </summary>
        static T OpenEventOverlay<T>(CafeAt cafe) where T : UIOverlay
        {
            cafe.scene.view.ViewEventLiveEventNotificaitonClicked(EventDataPool.instance.GetViewEventLiveEventNotificationClickedData(cafe.scene.game.liveEventManager.liveEventSeasonData.id));
            EngineLoop.RunFrame(0.3f);
            return MetaManager.MetaView.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Picks the store item in the overlay and accepts its buy dialog.
        /// </summary>
        static void BuyStoreItem(LiveEventStaticStoreOverlay overlay, string offerId)
        {
            overlay.OnStoreItemSelected(offerId);
            EngineLoop.RunFrame(0.3f);
            MetaManager.MetaView.GetComponentsInChildren<StoreBuyConfirmDialog>().First(dialog => dialog.isOpen).OnAcceptButtonClick();
            EngineLoop.RunFrame(0.3f);
        }

        [Fact]
        public void TC_45_ALastChanceStoreBuyIsRefusedWhileTheSeasonRunsAndTakenOnceItHasEnded()
        {
            using CafeAt cafe = new CafeAt(2026, 2, 10, 600);
            CoreGame game = cafe.scene.game;
            LiveEventSeasonData season = game.liveEventManager.liveEventSeasonData;
            game.GrantLoot(LootData.Chest.ChestEventTokenValentine(10000));
            LiveEventStaticStoreOverlay overlay = OpenEventOverlay<LiveEventStaticStoreOverlay>(cafe);
            Assert.True(overlay.isOpen);
            overlay.Close();

            SkyLiveEventController valentine = SkyLiveEventController.GetControllerByEventType(season.eventType);
            cafe.scene.StartCoroutine(valentine.OnLastChanceHandler(cafe.scene.ai.context, season));
            EngineLoop.RunFrame(0.3f);
            overlay = MetaManager.MetaView.GetComponentsInChildren<LiveEventStaticStoreOverlay>().First(o => o.isOpen);
            string offerId = season.eventStore.offerRows[0].offers.First(o => o.id.EndsWith("_CampTent1ValentineDecorData")).id;
            BuyStoreItem(overlay, offerId);
            Assert.False(game.IsDecorUnlocked("CampTent1ValentineDecorData"));

            cafe.SetTime(System.DateTimeOffset.FromUnixTimeSeconds(season.endAt + 60));
            BuyStoreItem(overlay, offerId);
            Assert.True(game.IsDecorUnlocked("CampTent1ValentineDecorData"));
            Assert.Equal(10000 - 2000, game.liveEventManager.GetTokenCount(season.eventTokenType));
        }

        [Fact]
        public void TC_46_TheMultiRollDrawsTenAndNeverAnUnlockedDecorAndItsUncappedOfferBuysAgain()
        {
            using CafeAt cafe = new CafeAt(2026, 8, 5, 600);
            CoreGame game = cafe.scene.game;
            game.GrantLoot(LootData.Chest.ChestEventTokenPlanes(18000));
            foreach (string slot in new[] { "CafeTable4", "CafeHangingLights", "CafeMenu", "CafeTable2", "CafeTable5", "CafeMat", "CafeDessert", "CafeTable3", "CafeTable6", "CafeBeverage", "CafeCampfire" })
            {
                game.GrantLoot(LootData.Chest.ChestDecor(slot + "LegoDecorData"));
            }
            System.Collections.Generic.List<LootData.Chest[]> draws = new System.Collections.Generic.List<LootData.Chest[]>();
            game.ModelEventLiveEventPurchased += data => draws.Add(data.rewards);
            LiveEventGachaOverlay overlay = OpenEventOverlay<LiveEventGachaOverlay>(cafe);

            overlay.OnRollMultiButtonClick();
            EngineLoop.RunFrame(0.3f);
            overlay.OnRollMultiButtonClick();
            EngineLoop.RunFrame(0.3f);
            Assert.Equal(2, draws.Count);
            Assert.All(draws, rewards => Assert.Equal(10, rewards.Length));
            LootData.Chest[] decorShards = draws.SelectMany(rewards => rewards).Where(reward => reward.specType == SpecType.DECOR_SHARD).ToArray();
            Assert.NotEmpty(decorShards);
            Assert.All(decorShards, reward => Assert.Equal("CafeTable1LegoDecorData", reward.dropType));
            Assert.Equal(0, game.liveEventManager.GetTokenCount(SpecType.LIVE_EVENT_TOKEN_PLANES));
        }

        [Fact]
        public void TC_47_TheSpookyGuestComesFrom200StarsAtOnceWithThreeChargesOf14400Seconds()
        {
            using CafeAt cafe = new CafeAt(2026, 10, 15, 200);
            CoreGame game = cafe.scene.game;
            SkyLiveEventController spooky = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);
            Assert.IsType<SkyLiveEventSpookyController>(spooky);
            Assert.Equal(new[] { "SpookySpecialUnitData" }, spooky.GetEligibileSpecialUnits(game));
            Assert.Equal(0, spooky.GetEventSpecialUnitNextShowAt(game));
            cafe.SetStars(199);
            Assert.Null(spooky.GetEligibileSpecialUnits(game));

            BuffSpooky buff = (BuffSpooky)BuffLibrary.GetBuffById("BuffSpooky");
            Assert.Equal(3, buff.RefreshAndGetVisitCharges(game));
            Assert.Equal(20f, spooky.GetChooseSpecialUnitMultiplier(game, "SpookySpecialUnitData"));
            Assert.Equal(14400, buff.GetNextChargeAt(game) - global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }

        /// <summary>
        /// A special guest the way the special-unit dispatcher brings one in (a unit in the cafe with its special
        /// action running), already met, so its buff skips the intro.
        /// </summary>
        static Unit AddSpecialGuest(CoreGameScene scene, string templateId)
        {
            Unit unit = scene.game.CreateUnit(templateId);
            scene.game.GetRoomByTemplateId(global::Miraren.CoreGameSettings.GetSettings().cafeRoomId).UnitEnterRoom(unit);
            AIUnit aiUnit = new AIUnit(unit);
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, aiUnit);
            aiUnit.AddAiAction(new AIActionSpecialUnit());
            scene.game.guestsManager.UnlockGuest(templateId);
            return unit;
        }

        /// <summary>
        /// Taps the guest and answers its confirm dialog.
        /// </summary>
        static void TapGuestAndAnswer(CoreGameScene scene, Unit unit, bool accept)
        {
            scene.ai.GetAIUnit(unit.instanceId).GetAIActionByIndex(0).status = AIActionStatus.NOT_RUNNING;
            unit.SetUnitState(new UnitStateSpecialWaitForClick { isClicked = true });
            SpecialUnitsBuffManager.OnBuffUpdate(scene.ai.context, 0.1f);
            SpecialGuestConfirmDialog dialog = MetaManager.MetaView.GetComponentsInChildren<SpecialGuestConfirmDialog>().First(d => d.isOpen);
            if (accept)
            {
                dialog.OnAcceptButtonClick();
            }
            else
            {
                dialog.OnRejectButtonClick();
            }
            EngineLoop.RunFrame(0.1f);
        }

        [Fact]
        public void TC_48_ThePlaneFoxGamePaysTwelveTimesOnTheFirstVisitAndSixFromTheFifth()
        {
            using CafeAt cafe = new CafeAt(2026, 8, 5, 600);
            Unit fox = AddSpecialGuest(cafe.scene, "PlaneFoxSpecialUnitData");
            TapGuestAndAnswer(cafe.scene, fox, true);
            AssertRewardMultiplier(12, (UnitStatePlaneFoxGame)fox.unitState);
            Assert.True(MetaManager.MetaView.GetComponentInChildren<SpecialGuestPlaneFoxOverlay>().isOpen);

            // Three visits use the three charges; the fourth waits for a charge (14400 s).
            for (int visit = 0; visit < 4; visit++)
            {
                if (visit == 3)
                {
                    cafe.SetTime(global::Miraren.ServerTimeSubManager.serverTimeUtc.AddSeconds(14400));
                }
                TapGuestAndAnswer(cafe.scene, fox, false);
            }
            TapGuestAndAnswer(cafe.scene, fox, true);
            AssertRewardMultiplier(6, (UnitStatePlaneFoxGame)fox.unitState);
        }

        /// <summary>
        /// Fast planes and zeppelins pay three times the game's multiplier, bombs take five times it.
        /// </summary>
        static void AssertRewardMultiplier(int rewardMul, UnitStatePlaneFoxGame game)
        {
            PlaneSpawnData[] scaled = game.planeSpawnData.Where(spawn => spawn.planeType >= 2 || spawn.points < 0).ToArray();
            Assert.NotEmpty(scaled);
            Assert.All(scaled, spawn => Assert.Equal(spawn.points < 0 ? -5 * rewardMul : 3 * rewardMul, spawn.points));
        }

        [Fact]
        public void TC_54_RotatingSixTimesSixtyDegreesGivesTheCellBack()
        {
            for (int x = -3; x <= 3; x++)
            {
                for (int y = -3; y <= 3; y++)
                {
                    Assert.Equal(new Vector2Int(x, y), HarvestSpiceUtil.RotateGrid(x, y, 6));
                }
            }
            Assert.NotEqual(new Vector2Int(2, 1), HarvestSpiceUtil.RotateGrid(2, 1, 1));
        }

        [Fact]
        public void TC_77_TapWhileTypingCompletesTheTextThenMovesToTheNext()
        {
            EngineLoop.Reset();
            CutsceneView view = new GameObject("Cutscene").AddComponent<CutsceneView>();
            view.textTyper = view.gameObject.AddComponent<TextTyper>();
            view.anim = view.gameObject.AddComponent<Animator>();
            view.nextArrow = new GameObject("NextArrow");
            view.textSequence = new[] { new LocalizedString { mTerm = "Cutscene/First line" }, new LocalizedString { mTerm = "Cutscene/Second" } };

            CutsceneViewController.ShowNextText(view);
            EngineLoop.RunFrame(0.01f);
            Assert.True(view.textTyper.IsTyping);
            Assert.False(view.nextArrow.activeSelf);

            view.OnSkipOrNext();
            Assert.False(view.textTyper.IsTyping);
            Assert.Equal(0, view.CurTextIndex);
            EngineLoop.RunFrame(0.01f);
            Assert.True(view.nextArrow.activeSelf);

            view.OnSkipOrNext();
            Assert.Equal(1, view.CurTextIndex);
            Assert.True(view.textTyper.IsTyping);
            view.OnSkipOrNext();
            Assert.True(CutsceneViewController.IsDone(view));
            EngineLoop.Reset();
        }
    
        [Fact]
        public void TC_77_OpenOverlayLocksInputThenForceHidesAfterTwoSeconds()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            bool done = false;
            MetaManager.instance.StartCoroutine(CutsceneViewUtil.OpenOverlay(new SkyAssetPrefab(AssetLoadType.Resource, "cutscenes", "Intro"), doneCallback: () => done = true));
            UIOverlay overlay = null;
            for (float t = 0; t < 1f; t += 0.1f)
            {
                EngineLoop.RunFrame(0.1f);
                overlay ??= MetaManager.MetaView.GetComponentInChildren<UIOverlay>();
            }
            Assert.True(overlay.isOpen);
            Assert.True(TutorialSubViewController.IsInputLocked());
            for (float t = 0; t < 1.5f; t += 0.1f)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.False(TutorialSubViewController.IsInputLocked());
            Assert.True(overlay.isOpen);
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
            CoreGameScene scene = new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
            TutorialSubView tutorialView = scene.view.GetSubView<TutorialSubView>();
            UnityEngine.UI.Button button = new GameObject("Target").AddComponent<UnityEngine.UI.Button>();
            bool done = false;
            scene.StartCoroutine(Run());
            System.Collections.IEnumerator Run()
            {
                yield return TutorialSubViewController.TapWithHand(scene.view, tutorialView, () => button);
                done = true;
            }
            EngineLoop.RunFrame(0.1f);
            EngineLoop.RunFrame(0.1f);
            Assert.True(tutorialView.tapPointer.pointer.IsTapping);
            Assert.False(done);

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
            tutorialAI.IncTutorialLock("StoryBeat");
            tutorialAI.IncTutorialLock("StoryBeat");
            tutorialAI.DecTutorialLock("StaffLevelUpDialog");
            tutorialAI.DecTutorialLock("StoryBeat");
            Assert.True(tutorialAI.IsHaveTutorialLockByType("StoryBeat"));
            Assert.Equal(1, tutorialAI.NumTutorialLocks());
            tutorialAI.DecTutorialLock("StoryBeat");
            Assert.False(tutorialAI.IsHaveTutorialLock());
        }
    
        [Fact]
        public void TC_68_Music02MovesOnByCoinFlipAtLoopTwoAndAlwaysAtLoopThree()
        {
            EngineLoop.Reset();
            MasterAudio.MusicPlaylists.Clear();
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
            PlaylistController playlist = new GameObject("PlaylistCtrl_Music").AddComponent<PlaylistController>();
            playlist.startPlaylistName = "Music";
            EngineLoop.RunFrame(0.1f);
            UnityEngine.Random.InitState(7);
            int movedOnAtTwo = 0;
            for (int i = 0; i < 40; i++)
            {
                MusicController music = new MusicController();
                music.Initialize();
                int queued = playlist.ClipsQueued.Count;
                music.ReceiveEvent("PlaylistSongLooped_Music");
                movedOnAtTwo += playlist.ClipsQueued.Count - queued;
                queued = playlist.ClipsQueued.Count;
                music.ReceiveEvent("PlaylistSongLooped_Music");
                Assert.Equal(3, music.loopTimes["Music_02"]);
                Assert.Equal(queued + 1, playlist.ClipsQueued.Count);
                Assert.Equal("Music_01_Intro", playlist.ClipsQueued[playlist.ClipsQueued.Count - 1].songName);
            }
            Assert.InRange(movedOnAtTwo, 10, 30);
            MasterAudio.MusicPlaylists.Clear();
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_71_IntroCutscenesRunFromTheStartThenTheChainReachesUseOliver()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
            CutscenesOverlay overlay = null;
            for (int i = 0; i < 30 && overlay == null; i++)
            {
                EngineLoop.RunFrame(0.1f);
                overlay = MetaManager.MetaView.GetComponentInChildren<CutscenesOverlay>();
            }
            Assert.True(overlay.isOpen);
            Assert.Equal("IntroCutscenes", scene.game.tutorialManager.curTutorial);

            overlay.OnSkipButtonClick();
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            Assert.False(overlay.isOpen);
            Assert.True(scene.game.tutorialManager.IsTutorialComplete("IntroCutscenes"));
            Assert.Equal("FirstGuest", scene.game.tutorialManager.curTutorial);

            foreach (string next in new[] { "BuildMenu", "Promote", "UnlockRecipe", "UseOliver" })
            {
                TutorialAISubController.controllers.Find(c => c.GetTutorialId() == scene.game.tutorialManager.curTutorial).OnDone(scene.ai.context);
                Assert.Equal(next, scene.game.tutorialManager.curTutorial);
            }
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_62_ACostThatCannotBePaidThrowsAndDeductsNothing()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
            CoreGame game = scene.game;
            long start = game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS);
            game.GrantLoot(LootData.Chest.ChestAcorn(30));
            Assert.Equal(start + 30, game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS));

            Assert.Throws<UnityException>(() => game.ConsumeCost(LootData.Chest.ChestAcorn(start + 50)));
            Assert.Equal(start + 30, game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS));
            Assert.True(game.IsHaveEnough((LootData.Chest)null));

            game.ConsumeCost(LootData.Chest.ChestAcorn(start + 30));
            Assert.Equal(0, game.GetResourceCount(global::Miraren.TravellersCafe.SpecType.ACORNS));
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_60_APermanentBuyCountsForAHundredYearsAndTheDailyWindowStartsAtSevenUtc()
        {
            EngineLoop.Reset();
            new GameObject("MetaManager").AddComponent<MetaManager>();
            CoreGameScene scene = new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
            System.TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
            try
            {
                SkyOfferController.GetControllerByOfferId("PermanentOvenSpace").OnOfferPurchased(scene.game);
                long cdSec = (long)(scene.game.generalStoreManager.GetCD("PermanentOvenSpace", SkyOfferController.PERMANENT_OFFER_BUY_CD) - global::Miraren.ServerTimeSubManager.serverTimeUtc).TotalSeconds;
                Assert.InRange(cdSec, 3153600000L - 5, 3153600000L);
                Assert.Equal(1, scene.game.generalStoreManager.GetPurchaseCount("PermanentOvenSpace", SkyOfferController.PERMANENT_OFFER_BUY_CD));

                System.DateTimeOffset threeUtc = new System.DateTimeOffset(2026, 3, 10, 3, 0, 0, System.TimeSpan.Zero);
                global::Miraren.ServerTimeSubManager.serverOffset = threeUtc - System.DateTimeOffset.UtcNow;
                global::Miraren.TravellersCafe.SkySpecialOfferSet daily = SkyOfferController.GetControllerByOfferId("SeasonalDailyChef").Generate(scene.game);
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
