using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdjustSdk;
using Miraren;
using Miraren.Account;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.Consent;
using Miraren.CrossPromo;
using Miraren.Util.Config;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    /// <summary>Jobs of the shared ads, analytics and config part.</summary>
    public class SharedAdsTests : IDisposable
    {
        /// <summary>
        /// Receives everything written to Console during a test, so tests can assert on log text
        /// such as "OnUpdate Failed on" or the ad-attempt lines.
        /// </summary>
        internal readonly StringWriter log = new StringWriter();
        readonly TextWriter original = Console.Out;
        /// <summary>
        /// Saved before any test changes it, because serverOffset is static and Dispose must put it
        /// back for later tests.
        /// </summary>
        readonly TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;

        public SharedAdsTests()
        {
            // Console.Out is process-wide, so it is swapped here and swapped back in Dispose;
            // without the restore, later tests would write into a disposed test's buffer.
            Console.SetOut(log);
            // Both here and in Dispose, so frames and objects from one test never run in the next.
            EngineLoop.Reset();
            ClientConfig.config = new ClientConfig();
            SkyConsentManager.isPlayerAgeMinor = false;
            SkyAdjustMMPProvider.isInitialized = false;
            SkyFirebaseAnalyticsSubManager.isFirebaseAnalyticsInit = false;
            Adjust.IsEnabled = true;
            Adjust.TrackedEvents.Clear();
            Adjust.TrackedAdRevenues.Clear();
            IronSource.Agent.NoFill = false;
            // A fixed seed makes weighted ad-worker picks and cross-promo rolls repeat from run to
            // run; SH_01 reseeds with 2 for its own pick.
            UnityEngine.Random.InitState(1);
        }

        public void Dispose()
        {
            Console.SetOut(original);
            global::Miraren.ServerTimeSubManager.serverOffset = offset;
            EngineLoop.Reset();
            ClientConfig.config = new ClientConfig();
            // A no-fill SDK a test set would leave a later test's ads to AppLovin alone.
            IronSource.Agent.NoFill = false;
        }

        /// <summary>
        /// One frame of 1/30 s; tests that need seconds to pass call EngineLoop.RunFrame(1f)
        /// instead.
        /// </summary>
        internal static void Frame() => EngineLoop.RunFrame(1f / 30f);

        /// <summary>The start: the root object with MetaManager, run until the sub-managers have started.</summary>
        internal static MetaManager Start(int frames = 3)
        {
            // Adding the component creates the root object; the default three frames let its
            // sub-managers start, and the Firebase test passes 1 to look before an account exists.
            MetaManager meta = new GameObject("MetaManager").AddComponent<MetaManager>();
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
            return meta;
        }

        internal static void Player(MetaManager meta, string pid, uint hash, DateTimeOffset createdAt)
        {
            // tosAcceptAt is set to createdAt, so every player made here has accepted the terms at
            // creation; the Firebase test relies on this. createdAt also picks the cohort (see
            // SH_22), and hash becomes the Firebase user id.
            meta.GetSubManager<PlayerDataSubManager>().SetAccount(new dbPlayer { pid = pid, hash = hash, createdAt = createdAt, playerData = new PlayerData { tosAcceptAt = createdAt } });
        }

        internal static PlayerStatsManager Stats(MetaManager meta) => meta.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.playerStatsManager;

        internal static SkyAdjustMMPProvider Adjuster(MetaManager meta) => meta.GetSubManager<SkyAnalyticsSubManager>().mmps.OfType<SkyAdjustMMPProvider>().First();

        /// <summary>
        /// One entry for each tracked Adjust event whose token matches evt, holding its SDK_Revenue
        /// callback parameter, or null where it has none; the array's length is the number of such
        /// events sent.
        /// </summary>
        internal static string[] Sent(SkyAdjustEvent evt) => Adjust.TrackedEvents.Where(e => e.EventToken == SkyAdjustEventTokens.GetToken(evt)).Select(e => e.CallbackParameters.GetValueOrDefault("SDK_Revenue")).ToArray();

        [Fact]
        public void SH_02_PicksRVOnlyAtTwiceTheInterECPM()
        {
            Start();
            SkyAdsApplovinSubWorker worker = new SkyAdsApplovinSubWorker();
            // Two updates load both AppLovin ads, index 0 and index 1, so both report ready before
            // any pick.
            worker.OnUpdate();
            worker.OnUpdate();
            SkyAppLovinAd ri = worker.skyAppLovinAds[0], rv = worker.skyAppLovinAds[1];
            Assert.True(ri.IsAdReady() && rv.IsAdReady());
            // An eCPM of 10 is exactly twice 5, so the show picks the ad at index 1, which is then
            // no longer ready.
            ri.loadedEcpm = 5;
            rv.loadedEcpm = 10;
            worker.ShowAd("Shop", s => { });
            Assert.False(rv.IsAdReady());
            // Two more updates reload the shown ad before the second pick.
            worker.OnUpdate();
            worker.OnUpdate();
            // At 9.99 the ad at index 1 falls just short of twice 5, so the ad at index 0 is shown
            // and index 1 stays ready.
            rv.loadedEcpm = 9.99;
            worker.ShowAd("Shop", s => { });
            Assert.False(ri.IsAdReady());
            Assert.True(rv.IsAdReady());

            // The bottom inset scales with density: 50 × 2.625 = 131.25.
            worker.skyApplovinBanner.screenDensity = 2.625f;
            Assert.Equal(131.25f, worker.GetEdgeInsets().bottom);
        }

        [Fact]
        public void SH_04_IronSourceResultArrivesFramesLater()
        {
            SkyAdsIronSourceSubWorker worker = new SkyAdsIronSourceSubWorker();
            AdViewState? result = null;
            // The show does not call back at once; the SUCCESS result is only delivered on the
            // next OnUpdate.
            worker.ShowAd("Shop", s => result = s);
            Assert.Null(result);
            worker.OnUpdate();
            Assert.Equal(AdViewState.SUCCESS, result);

            result = null;
            // A close event with no reward before it. The ERROR result comes only on the fifth
            // update after the close: four updates leave it null.
            worker.OnPreShowAd();
            worker.doneCallback = s => result = s;
            worker.OnRewardedVideoOnAdClosedEvent(new SkyAnalyticsAdImpression());
            for (int i = 0; i < 4; i++)
            {
                worker.OnUpdate();
            }
            Assert.Null(result);
            worker.OnUpdate();
            Assert.Equal(AdViewState.ERROR, result);
        }

        [Fact]
        public void SH_04_IronSourceShowFailureWithNoCloseStillReportsAnError()
        {
            SkyAdsIronSourceSubWorker worker = new SkyAdsIronSourceSubWorker();
            AdViewState? result = null;
            worker.OnPreShowAd();
            worker.doneCallback = s => result = s;
            // The video fails to show, and neither a close nor a reward follows.
            worker.OnRewardedVideoOnAdShowFailedEvent(509, "No fill", new SkyAnalyticsAdImpression());
            // The loop stops as soon as a result arrives; 30 updates is an upper bound, not the
            // expected wait.
            for (int i = 0; i < 30 && result == null; i++)
            {
                worker.OnUpdate();
            }
            Assert.Equal(AdViewState.ERROR, result);
        }

        [Fact]
        public void SH_05_LifetimeRevenueStats()
        {
            MetaManager meta = Start();
            SkyAnalyticsSubManager analytics = meta.GetSubManager<SkyAnalyticsSubManager>();
            // LogPurchase here takes the product, price, currency and transaction id; the stat
            // below reads 70% of the price, 4.99 × 0.7 = 3.493.
            analytics.LogPurchase("gems", 4.99m, "USD", "T1", "", 4.99);
            Assert.Equal(3.493, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeIAPRev), 6);
            // An INTER impression counts toward LifetimeRVRev, which then holds its 0.002 revenue.
            analytics.LogAdImpression(new SkyAnalyticsAdImpression { revenue = 0.002, adType = "INTER", platform = "AppLovin" });
            Assert.Equal(0.002, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeRVRev), 6);
            Assert.Equal(4f, Stats(meta).adStats.GetAveECPM(), 3);
            // A banner impression goes to LifetimeCombinedRev, which reads 0.001, and leaves
            // LifetimeRVRev at 0.002.
            analytics.LogAdImpression(new SkyAnalyticsAdImpression { revenue = 0.001, adType = "Banner", platform = "AppLovin" });
            Assert.Equal(0.001, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeCombinedRev), 6);
            Assert.Equal(0.002, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeRVRev), 6);
        }

        /// <summary>
        /// Throws from every override, to show that one provider's failure is logged and does not
        /// stop the others.
        /// </summary>
        class FailingProvider : SkyMMPProvider
        {
            public override void MMPInit() => throw new InvalidOperationException("init");
            public override void OnUpdate() => throw new InvalidOperationException("update");
            public override void LogAdImpression(SkyAnalyticsAdImpression impression) => throw new InvalidOperationException("impression");
        }

        /// <summary>
        /// Counts OnUpdate calls; MMPInit and LogAdImpression reset the count to zero, so a count
        /// of 1 means exactly one tick since either ran.
        /// </summary>
        class CountingProvider : SkyMMPProvider
        {
            public int updates;
            public override void MMPInit() => updates = 0;
            public override void OnUpdate() => updates++;
            public override void LogAdImpression(SkyAnalyticsAdImpression impression) => updates = 0;
        }

        [Fact]
        public void SH_06_ProvidersTickAndResume()
        {
            MetaManager meta = Start();
            SkyAnalyticsSubManager analytics = meta.GetSubManager<SkyAnalyticsSubManager>();
            CountingProvider second = new CountingProvider { isPaused = true };
            // Replaces the analytics provider list. The failing provider comes first, disabled and
            // paused, so its exception happens before the counting provider's turn.
            analytics.mmps = new List<SkyMMPProvider> { new FailingProvider { isEnabled = false, isPaused = true }, second };
            // After this frame, the log carries the failure and the second provider was still
            // ticked once, even though it was marked paused.
            Frame();
            Assert.Contains("OnUpdate Failed on", log.ToString());
            Assert.Equal(1, second.updates);
            // A pause then a resume: the resume clears isPaused on the counting provider, while
            // the disabled failing provider keeps its paused flag.
            EngineLoop.Send("OnApplicationPause", true);
            EngineLoop.Send("OnApplicationPause", false);
            Assert.False(second.isPaused);
            Assert.True(analytics.mmps[0].isPaused);
        }

        [Fact]
        public void SH_07_AdjustStartsWithCohortAndConsent()
        {
            MetaManager meta = Start();
            SkyAdjustMMPProvider adjust = Adjuster(meta);
            SkyAdjustMMPProvider.isInitialized = false;
            adjust.appId = "000000";
            // With no account set yet and the first appId, MMPInit leaves the provider
            // uninitialised.
            adjust.MMPInit();
            Assert.False(SkyAdjustMMPProvider.isInitialized);
            Player(meta, "p1", 5, new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero));
            adjust.appId = "tok";
            adjust.MMPInit();
            // The external device id joins the pid and the cohort's name: "p1" + "_House". House
            // is the cohort of an account created before the window, as SH_22 shows.
            Assert.Equal("p1_House", Adjust.Config.ExternalDeviceId);
            // A minor player turns Adjust off when the CCPA opt-out changes, even though the
            // change passed is false.
            SkyConsentManager.isPlayerAgeMinor = true;
            adjust.OnCCPAOptOutChanged(false);
            Assert.False(Adjust.IsEnabled);
        }

        [Fact]
        public void FirebaseStartsOnlyOnceTermsAreAccepted()
        {
            // Only one frame, so analytics has started but no account exists; Firebase must not
            // initialise yet.
            MetaManager meta = Start(1);
            SkyFirebaseAnalyticsSubManager firebase = meta.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            Assert.False(firebase.IsInit());
            // The account's terms are accepted at creation (see Player); one more frame then
            // initialises Firebase, with the hash 7 as user id "7".
            Player(meta, "p1", 7, DateTimeOffset.UtcNow);
            Frame();
            Assert.True(firebase.IsInit() && SkyFirebaseAnalyticsSubManager.isFirebaseAnalyticsInit);
            Assert.Equal("7", SkyFirebaseAnalyticsSubManager.userId);
            firebase.SkyLogFirebaseEvent("login");
            Assert.Single(firebase.sentEvents);
        }

        [Fact]
        public void SH_08_ImpressionRevenueToAdjustOnce()
        {
            MetaManager meta = Start();
            // The adViewContext "Shop_Daily" is split at its underscore into the AdViewContext and
            // OptContext callback parameters checked below.
            SkyAnalyticsAdImpression impression = new SkyAnalyticsAdImpression { revenue = 0.00123, guid = "g1", adViewContext = "Shop_Daily", platform = "AppLovin", adType = "REWARDED" };
            Adjuster(meta).LogImpression(impression);
            // The same impression logged twice produces only one ad revenue and one AdView_All
            // event.
            Adjuster(meta).LogImpression(impression);
            AdjustAdRevenue revenue = Assert.Single(Adjust.TrackedAdRevenues);
            Assert.Equal("Shop", revenue.CallbackParameters["AdViewContext"]);
            Assert.Equal("Daily", revenue.CallbackParameters["OptContext"]);
            Assert.Single(Sent(SkyAdjustEvent.AdView_All));
        }

        [Fact]
        public void SH_08_AnAdThatFailsToShowIsLoggedToGameAnalytics()
        {
            global::Miraren.AdorableGarden.Core.GardenGameManager manager = StartTests.StartGardenAfterGuides();
            // ironSource, ready at the start, has no ad when the ad-boost tap shows one (AppLovin is not picked).
            IronSource.Agent.NoFill = true;
            // A weight of 0 keeps the AppLovin worker out of the pick, so the tap goes to
            // ironSource, which has no fill.
            MetaManager.instance.GetSubManager<SkyAdsSubManager>().GetSubWorkerByType(typeof(SkyAdsApplovinSubWorker)).weight = 0;
            manager.context.View.GetSubView<global::Miraren.AdorableGarden.View.HeadsUpDisplaySubView>().GetButton<global::Miraren.AdorableGarden.View.AdBoostHudButton>().button.onClick.Invoke();
            Frame();
            // The failed show reaches the GameAnalytics provider as an event string naming the
            // network.
            Assert.Contains("Ad:FailedShow:ironsource:ironSource", MetaManager.instance.GetSubManager<SkyAnalyticsSubManager>().mmps.OfType<SkyGameAnalyticsMMPProvider>().Single().sentEvents);
        }

        [Fact]
        public void SH_09_AdjustRevenueMilestones()
        {
            Start();
            // One revenue change sends each threshold event once for every step it crosses, each
            // with its own SDK_Revenue value: five for Rv001, two for Rv003, one for Rv006.
            SkyAnalyticsSubManager.LogNetRevChanged(new SkyAnalyticsRevChangedData(2.5, 7.2, 0, 0, 0, 0, 0));
            Assert.Equal(new[] { "2", "3", "4", "5", "6" }, Sent(SkyAdjustEvent.RevThresholdRv001));
            Assert.Equal(new[] { "0", "3" }, Sent(SkyAdjustEvent.RevThresholdRv003));
            Assert.Equal(new[] { "0" }, Sent(SkyAdjustEvent.RevThresholdRv006));
        }

        [Fact]
        public void AdjustSendsANetRevenuePurchaseOnceAndItsAeoEstimatesEachTime()
        {
            MetaManager meta = Start();
            // The same transaction logged twice: NetRevPurchase is sent once, at 70% of the price
            // (9.99 × 0.7 = 6.993). SdkPurchaseNoRev is sent on each call (2), and each AEO
            // estimate event three times per call (6).
            Adjuster(meta).LogPurchase("USD", 9.99m, "gems", "T1", "", 10);
            Adjuster(meta).LogPurchase("USD", 9.99m, "gems", "T1", "", 10);
            AdjustEvent netRev = Assert.Single(Adjust.TrackedEvents, e => e.EventToken == SkyAdjustEventTokens.GetToken(SkyAdjustEvent.NetRevPurchase));
            Assert.Equal(6.993, netRev.Revenue.Value, 6);
            Assert.Equal(2, Sent(SkyAdjustEvent.SdkPurchaseNoRev).Length);
            Assert.Equal(6, Sent(SkyAdjustEvent.SdkAeoPurchaseEst).Length);
            Assert.Equal(6, Sent(SkyAdjustEvent.SdkAeoPurchaseEst2x).Length);
        }

        [Fact]
        public void SH_10_ACafeIapPurchaseTheStoreApprovesIsGrantedAndLogged()
        {
            // The MetaManager is created before the cafe scene, and the three frames start both.
            MetaManager meta = new GameObject("MetaManager").AddComponent<MetaManager>();
            global::Miraren.TravellersCafe.Core.CoreGameScene scene = StartTests.NewCafeScene();
            for (int i = 0; i < 3; i++)
            {
                Frame();
            }
            // The first offer priced in real money among the permanent store's sets.
            global::Miraren.TravellersCafe.SkySpecialOffer offer = scene.game.generalStoreManager.permanentOffers.SelectMany(set => set.offerRows).SelectMany(row => row.offers).First(o => o.cost.specType == global::Miraren.TravellersCafe.SpecType.IAP);
            UnityEngine.Purchasing.StoreController.localizedPrices[offer.cost.prop2] = 4.99m;
            UnityEngine.Purchasing.StoreController.testApprovePurchase = id => id == offer.cost.prop2;
            // Tenjin and Singular keep static records, so they are cleared to count only this
            // purchase.
            SkyMMPProviderTenjin.GetTenjinInstance().Transactions.Clear();
            SingularSDK.Events.Clear();
            try
            {
                // The offer's cell on the Permanent page of the store the HUD opens: its tap asks the store for the product.
                CafeStoreHudTests.OpenStoreAtOffer(scene, global::Miraren.TravellersCafe.SkySpecialOfferType.Permanent, offer.id).button.onClick.Invoke();
                Frame();
            }
            finally
            {
                UnityEngine.Purchasing.StoreController.testApprovePurchase = null;
            }
            Assert.Equal(1, scene.game.generalStoreManager.GetPurchaseCount(offer.id, long.MaxValue / 2));
            // Shown again after another tab, the Permanent page reads the offer bought.
            CafeStoreHudTests.TapStoreTab(global::Miraren.TravellersCafe.SkySpecialOfferType.IAP, null);
            Assert.Equal(global::Miraren.UI.ButtonState.Disabled, CafeStoreHudTests.TapStoreTab(global::Miraren.TravellersCafe.SkySpecialOfferType.Permanent, offer.id).button.buttonState);
            // Tenjin receives the store's local price, 4.99.
            Assert.Equal(4.99, Assert.Single(SkyMMPProviderTenjin.GetTenjinInstance().Transactions).UnitPrice, 6);
            Assert.Contains(SingularSDK.Events, e => e.Name == "FirstPurchase");
            // The cafe stat holds the net revenue in thousandths: 4.99 × 0.7 × 1000 = 3493.
            Assert.Equal(3493, meta.GetSubManager<PlayerDataSubManager>().GetDbPlayerData().playerDataManager.playerStatsManager.GetStats(global::Miraren.TravellersCafe.Model.PlayStats.LTV_PULL_USD));
        }

        [Fact]
        public void SH_11_AdjustPrestigeBigOnNewChapter()
        {
            MetaManager meta = Start();
            // These arguments send PrestigeBig and PrestigeAny once each, and no PrestigeSmall.
            Adjuster(meta).LogGardenPrestige(1, 3, 2, 0);
            Assert.Single(Sent(SkyAdjustEvent.PrestigeBig));
            Assert.Single(Sent(SkyAdjustEvent.PrestigeAny));
            Assert.Empty(Sent(SkyAdjustEvent.PrestigeSmall));
        }

        [Fact]
        public void SH_12_AdjustTokens()
        {
            Assert.Equal("<ADJUST_TOKEN_QUEST_COMPLETED>", SkyAdjustEventTokens.GetToken(SkyAdjustEvent.QuestCompleted));
            // A value outside the enum gets a fixed default token rather than an exception.
            Assert.Equal("000000", SkyAdjustEventTokens.GetToken((SkyAdjustEvent)99));
        }

        [Fact]
        public void SH_13_NormalizeEventIds()
        {
            // Normalize drops the trailing year part; with true it also drops the part before it;
            // null gives an empty string.
            Assert.Equal("Quest12", AnalyticsEventIdUtil.Normalize("Quest12_Y3"));
            Assert.Equal("Fest", AnalyticsEventIdUtil.Normalize("Fest_H1_Y2", true));
            Assert.Equal("", AnalyticsEventIdUtil.Normalize(null));
        }

        [Fact]
        public void SH_14_OutfitBoxGetEvent()
        {
            Start();
            // Only the second call reaches Adjust as a CustomEvent: the gear template sends none.
            // The big box is reported with boxSize "big", and its null context is sent as "".
            OutfitBoxAnalytics.LogGet("GearLootboxTemplate", "Shop");
            OutfitBoxAnalytics.LogGet("BigOutfitLootboxTemplate", null);
            AdjustEvent e = Assert.Single(Adjust.TrackedEvents, ev => ev.EventToken == SkyAdjustEventTokens.GetToken(SkyAdjustEvent.CustomEvent));
            Assert.Equal("OutfitBoxGet", e.CallbackParameters["event_name"]);
            Assert.Equal("big", e.CallbackParameters["boxSize"]);
            Assert.Equal("", e.CallbackParameters["context"]);
        }

        [Fact]
        public void SH_22_CohortFromCreationWindow()
        {
            MetaManager meta = Start();
            // The creation date alone picks the cohort: the later date gives AdMon3ForcedInter,
            // the earlier one House.
            Player(meta, "p", 5, new DateTimeOffset(2025, 6, 1, 0, 0, 0, TimeSpan.Zero));
            Assert.Equal(ConfigUtilExt.ABModes.AdMon3ForcedInter, ConfigUtilExt.GetCurABTestMode());
            Player(meta, "p", 5, new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero));
            Assert.Equal(ConfigUtilExt.ABModes.House, ConfigUtilExt.GetCurABTestMode());
            // An override replaces the date-based cohort with the mode of that number; a number
            // that is no mode makes GetCurABTestMode throw a UnityException.
            ClientConfig.config.abTestOverride = 1006;
            Assert.Equal(ConfigUtilExt.ABModes.October2026Control, ConfigUtilExt.GetCurABTestMode());
            ClientConfig.config.abTestOverride = 999;
            Assert.Throws<UnityException>(() => ConfigUtilExt.GetCurABTestMode());
        }

        [Fact]
        public void SH_23_ExperimentFlags()
        {
            MetaManager meta = Start();
            // In this mode, GetAdMon2ExperimentValues returns 9.
            ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.AdMon2RvX2HasSkipItPass;
            Assert.Equal(9, ConfigUtilExt.GetAdMon2ExperimentValues());
            // An override of 0 turns the override off, so the forced-inter check goes back to the
            // account's creation date.
            ClientConfig.config.abTestOverride = 0;
            Player(meta, "p", 0, new DateTimeOffset(2025, 10, 1, 12, 0, 0, TimeSpan.Zero));
            Assert.True(ConfigUtilExt.IsAdMon3ForcedInter());
            Player(meta, "p", 0, new DateTimeOffset(2025, 8, 25, 0, 0, 0, TimeSpan.Zero));
            Assert.False(ConfigUtilExt.IsAdMon3ForcedInter());
        }

        [Fact]
        public void SH_01_ShowAdSkipsOrFallsBackToTheNextWorkerThenToCrossPromo()
        {
            MetaManager meta = new GameObject("MetaManager").AddComponent<MetaManager>();
            StartTests.NewCafeScene();
            for (int i = 0; i < 3; i++)
            {
                Frame();
            }
            SkyAdsSubManager ads = meta.GetSubManager<SkyAdsSubManager>();
            // With the no-ads perk the show succeeds at once, without trying any worker, so no
            // "Attempt" line is logged.
            ads.hasNoAdsPerk = true;
            AdViewState? result = null;
            ads.ShowAd("Shop", s => result = s);
            Assert.Equal(AdViewState.WatchAdsSuccess, result);
            Assert.DoesNotContain("Attempt", log.ToString());

            ads.hasNoAdsPerk = false;
            Stats(meta).SetPlayerStat(PlayerStat.FirstRVEcpm, 150d);
            SkyAdsApplovinSubWorker appLovin = (SkyAdsApplovinSubWorker)ads.GetSubWorkerByType(typeof(SkyAdsApplovinSubWorker));
            // The AppLovin worker gets a weight of 3 but its ads a weight of 0. It is tried first
            // and has nothing to show, so the show falls back to ironSource as attempt 2 of 2;
            // seed 2 fixes which worker is picked first.
            appLovin.weight = 3;
            appLovin.skyAppLovinAds.ForEach(ad => ad.weight = 0);
            UnityEngine.Random.InitState(2);
            result = null;
            ads.ShowAd("Shop", s => result = s);
            for (int i = 0; i < 5 && result == null; i++)
            {
                Frame();
            }
            Assert.Equal(AdViewState.WatchAdsSuccess, result);
            Assert.Contains("Attempt 1/2 worker: Miraren.Ads.SkyAdsApplovinSubWorker", log.ToString());
            Assert.Contains("Attempt 2/2 worker: Miraren.Ads.SkyAdsIronSourceSubWorker State: Success", log.ToString());
            // Only the network ad counts as an ad watch; the perk's instant success added none.
            Assert.Equal(1, Stats(meta).GetPlayerStat<int>(PlayerStat.AdWatches));

            // Neither network shows an ad: the cafe's promo of the studio's other app stands in, and reports the ad
            // watched once its close button has filled (5 s) and is tapped.
            IronSource.Agent.NoFill = true;
            // No fill on ironSource, and a cohort where the cross-promo fills in for the missing
            // network ad.
            ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.Monetize2CrossPromo;
            result = null;
            ads.ShowAd("Shop", s => result = s);
            for (int i = 0; i < 10; i++)
            {
                Frame();
            }
            CrossPromoAdView view = MetaManager.MetaView.GetComponentInChildren<CrossPromoAdView>();
            Assert.Equal(view.AppId, view.installButtonAnchor.GetChild<CrossPromoAppInfo>().AppId);
            // Six one-second frames pass the close button's 5 s fill. The result stays null,
            // because only the close tap reports it.
            for (int i = 0; i < 6; i++)
            {
                EngineLoop.RunFrame(1f);
            }
            Assert.Null(result);
            view.closeButton.onClick.Invoke();
            Frame();
            Assert.Equal(AdViewState.WatchAdsSuccess, result);
            // Unity's overloaded == treats a destroyed object as null, so this checks that the
            // promo view was destroyed.
            Assert.True(view == null);
        }

        [Fact]
        public void SH_03_CrossPromoTakesOverByViewCount()
        {
            global::Miraren.AdorableGarden.Core.GardenGameManager manager = StartTests.StartGardenAfterGuides();
            ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.Monetize2CrossPromo;
            AdsManager adsManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.adsManager;
            PlayerStatsManager stats = manager.context.Game.playerStatsManager;

            // A new player's ad-boost taps show network ads, each of which brings the cross-promo nearer, until one is
            // taken over by the promo of the studio's other app; it closes once its close button has filled (5 s), and
            // the boost is granted.
            List<int> counts = new List<int>();
            CrossPromoAdView view = null;
            // At most ten ad-boost taps; the loop stops at the first tap whose ad was replaced by
            // the cross-promo view.
            for (int ad = 0; ad < 10 && view == null; ad++)
            {
                counts.Add(adsManager.countSinceLastCrossPromo);
                manager.context.View.GetSubView<global::Miraren.AdorableGarden.View.HeadsUpDisplaySubView>().GetButton<global::Miraren.AdorableGarden.View.AdBoostHudButton>().button.onClick.Invoke();
                Frame();
                view = MetaManager.MetaView.GetComponentInChildren<CrossPromoAdView>();
            }
            // Before each tap the counter had risen by exactly one per earlier ad, starting from
            // 0; the takeover came after 3 to 8 ads under the fixed seed.
            Assert.Equal(Enumerable.Range(0, counts.Count), counts);
            Assert.InRange(counts.Count, 3, 8);
            Assert.Equal(view.AppId, view.installButtonAnchor.GetChild<CrossPromoAppInfo>().AppId);
            Assert.True(view.closeButton.gameObject.activeSelf);
            int rewardedViews = stats.GetPlayerStat(PlayerStat.TotalRewardedAdViews, 0);
            // A tap before the close button has filled neither closes the promo nor grants a
            // rewarded view.
            view.closeButton.onClick.Invoke();
            Assert.Equal(rewardedViews, stats.GetPlayerStat(PlayerStat.TotalRewardedAdViews, 0));
            for (int i = 0; i < 6; i++)
            {
                EngineLoop.RunFrame(1f);
            }
            view.closeButton.onClick.Invoke();
            Frame();
            Assert.True(view == null);
            // The close after the fill grants the boost as one rewarded view and resets the count
            // since the last cross-promo to 0.
            Assert.Equal(rewardedViews + 1, stats.GetPlayerStat(PlayerStat.TotalRewardedAdViews, 0));
            Assert.Equal(0, adsManager.countSinceLastCrossPromo);

            SkyAdsCrossPromoSubWorker worker = (SkyAdsCrossPromoSubWorker)MetaManager.instance.GetSubManager<SkyAdsSubManager>().GetSubWorkerByType(typeof(SkyAdsCrossPromoSubWorker));
            // With no cross-promos shown yet and a count of 7, every "Shop" roll takes over, while
            // the ForcedInter context never does.
            adsManager.crossPromoTimes = 0;
            adsManager.countSinceLastCrossPromo = 7;
            Assert.All(Enumerable.Range(0, 50), i => Assert.True(worker.IsShowCrossPromoTakeOver("Shop")));
            Assert.False(worker.IsShowCrossPromoTakeOver("ForcedInter"));
            // At a count of 5 the takeover is a chance: 1000 rolls under the fixed seed land
            // between 450 and 610.
            adsManager.countSinceLastCrossPromo = 5;
            int takeOvers = Enumerable.Range(0, 1000).Count(i => worker.IsShowCrossPromoTakeOver("Shop"));
            Assert.InRange(takeOvers, 450, 610);
            Assert.DoesNotContain("Exception", log.ToString());
        }
    }
}
