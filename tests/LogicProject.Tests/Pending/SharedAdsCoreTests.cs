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
    /// <summary>Jobs of the shared ads, analytics and config part whose files wait for the garden and cafe cores (NotBuilt.props).</summary>
    public class SharedAdsCoreTests : IDisposable
    {
        readonly StringWriter log = new StringWriter();
        readonly TextWriter original = Console.Out;

        public SharedAdsCoreTests()
        {
            Console.SetOut(log);
            EngineLoop.Reset();
            ClientConfig.config = new ClientConfig();
            SkyConsentManager.isPlayerAgeMinor = false;
            SkyAdjustMMPProvider.isInitialized = false;
            Adjust.IsEnabled = true;
            Adjust.TrackedEvents.Clear();
            Adjust.TrackedAdRevenues.Clear();
            IronSource.Agent.NoFill = false;
            UnityEngine.Random.InitState(1);
        }

        public void Dispose()
        {
            Console.SetOut(original);
            EngineLoop.Reset();
        }

        /// <summary>The start: the root object with MetaManager, run until the sub-managers have started.</summary>
        static MetaManager Start(int frames = 3)
        {
            MetaManager meta = new GameObject("MetaManager").AddComponent<MetaManager>();
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }
            return meta;
        }

        static dbPlayer Player(MetaManager meta, string pid = "p1", uint hash = 5, DateTimeOffset? createdAt = null)
        {
            dbPlayer player = new dbPlayer { pid = pid, hash = hash, createdAt = createdAt ?? ServerTimeSubManager.serverTimeUtc, playerData = new PlayerData { tosAcceptAt = createdAt } };
            meta.GetSubManager<PlayerDataSubManager>().SetAccount(player);
            return player;
        }

        static PlayerStatsManager Stats(MetaManager meta) => meta.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.playerStatsManager;

        static string[] Tokens(SkyAdjustEvent evt) => Adjust.TrackedEvents.Where(e => e.EventToken == SkyAdjustEventTokens.GetToken(evt)).Select(e => e.CallbackParameters.GetValueOrDefault("SDK_Revenue")).ToArray();

        [Fact]
        public void SH_01_ShowAdSkipsOrFallsBackToTheNextWorker()
        {
            MetaManager meta = Start();
            SkyAdsSubManager ads = meta.GetSubManager<SkyAdsSubManager>();
            ads.hasNoAdsPerk = true;
            AdViewState? result = null;
            ads.ShowAd("Shop", s => result = s);
            Assert.Equal(AdViewState.WatchAdsSuccess, result);
            Assert.DoesNotContain("Attempt", log.ToString());

            ads.hasNoAdsPerk = false;
            Stats(meta).SetPlayerStat(PlayerStat.FirstRVEcpm, 150d);
            SkyAdsApplovinSubWorker appLovin = (SkyAdsApplovinSubWorker)ads.GetSubWorkerByType(typeof(SkyAdsApplovinSubWorker));
            appLovin.weight = 3;
            appLovin.skyAppLovinAds.ForEach(ad => ad.weight = 0);
            result = null;
            ads.ShowAd("Shop", s => result = s);
            for (int i = 0; i < 5 && result == null; i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }
            Assert.Equal(AdViewState.WatchAdsSuccess, result);
            Assert.Equal(1, Stats(meta).GetPlayerStat<int>(PlayerStat.AdWatches));
        }

        [Fact]
        public void SH_02_PicksRVOnlyAtTwiceTheInterECPM()
        {
            MetaManager meta = Start();
            SkyAdsApplovinSubWorker worker = (SkyAdsApplovinSubWorker)meta.GetSubManager<SkyAdsSubManager>().GetSubWorkerByType(typeof(SkyAdsApplovinSubWorker));
            SkyAppLovinAd ri = worker.skyAppLovinAds[0], rv = worker.skyAppLovinAds[1];
            Assert.True(ri.IsAdReady() && rv.IsAdReady());
            ri.loadedEcpm = 5;
            rv.loadedEcpm = 10;
            worker.ShowAd("Shop", s => { });
            Assert.False(rv.IsAdReady());
            EngineLoop.RunFrame(1f / 30f);
            EngineLoop.RunFrame(1f / 30f);
            rv.loadedEcpm = 9.99;
            worker.ShowAd("Shop", s => { });
            Assert.False(ri.IsAdReady());
            Assert.True(rv.IsAdReady());

            worker.skyApplovinBanner.screenDensity = 2.625f;
            Assert.Equal(131.25f, worker.GetEdgeInsets().bottom);
        }

        [Fact]
        public void SH_03_CrossPromoTakesOverByViewCount()
        {
            MetaManager meta = Start();
            ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.Monetize2CrossPromo;
            new CrossPromoAppDef("app.other");
            SkyAdsCrossPromoSubWorker worker = (SkyAdsCrossPromoSubWorker)meta.GetSubManager<SkyAdsSubManager>().GetSubWorkerByType(typeof(SkyAdsCrossPromoSubWorker));
            AdsManager adsManager = meta.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData.metaSave.adsManager;
            adsManager.countSinceLastCrossPromo = 7;
            Assert.All(Enumerable.Range(0, 50), i => Assert.True(worker.IsShowCrossPromoTakeOver("Shop")));
            Assert.False(worker.IsShowCrossPromoTakeOver("ForcedInter"));
            adsManager.countSinceLastCrossPromo = 5;
            int takeOvers = Enumerable.Range(0, 1000).Count(i => worker.IsShowCrossPromoTakeOver("Shop"));
            Assert.InRange(takeOvers, 450, 610);
        }

        [Fact]
        public void SH_05_LifetimeRevenueStats()
        {
            MetaManager meta = Start();
            SkyAnalyticsSubManager analytics = meta.GetSubManager<SkyAnalyticsSubManager>();
            analytics.LogPurchase("gems", 4.99m, "USD", "T1", "", 4.99);
            Assert.Equal(3.493, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeIAPRev), 6);
            analytics.LogAdImpression(new SkyAnalyticsAdImpression { revenue = 0.002, adType = "INTER", platform = "AppLovin" });
            Assert.Equal(0.002, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeRVRev), 6);
            Assert.Equal(4f, Stats(meta).adStats.GetAveECPM(), 3);
            analytics.LogAdImpression(new SkyAnalyticsAdImpression { revenue = 0.001, adType = "Banner", platform = "AppLovin" });
            Assert.Equal(0.001, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeCombinedRev), 6);
            Assert.Equal(0.002, Stats(meta).GetPlayerStat<double>(PlayerStat.LifetimeRVRev), 6);
        }

        class FailingProvider : SkyMMPProvider
        {
            public override void MMPInit() => throw new InvalidOperationException("init");
            public override void OnUpdate() => throw new InvalidOperationException("update");
            public override void LogAdImpression(SkyAnalyticsAdImpression impression) => throw new InvalidOperationException("impression");
        }

        [Fact]
        public void SH_06_ProvidersTickAndResume()
        {
            MetaManager meta = Start();
            SkyAnalyticsSubManager analytics = meta.GetSubManager<SkyAnalyticsSubManager>();
            SkyMMPProviderFirebase firebase = new SkyMMPProviderFirebase { isDirty = true, isPaused = true };
            analytics.mmps = new List<SkyMMPProvider> { new FailingProvider { isEnabled = false, isPaused = true }, firebase };
            EngineLoop.RunFrame(1f / 30f);
            Assert.Contains("OnUpdate Failed on", log.ToString());
            Assert.False(firebase.isDirty);
            EngineLoop.Send("OnApplicationPause", true);
            EngineLoop.Send("OnApplicationPause", false);
            Assert.False(firebase.isPaused);
            Assert.True(analytics.mmps[0].isPaused);
        }

        [Fact]
        public void SH_07_AdjustStartsWithCohortAndConsent()
        {
            MetaManager meta = Start();
            SkyAdjustMMPProvider adjust = meta.GetSubManager<SkyAnalyticsSubManager>().mmps.OfType<SkyAdjustMMPProvider>().First();
            SkyAdjustMMPProvider.isInitialized = false;
            adjust.appId = "000000";
            adjust.MMPInit();
            Assert.False(SkyAdjustMMPProvider.isInitialized);
            Player(meta, "p1", 5, new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero));
            adjust.appId = "tok";
            adjust.MMPInit();
            Assert.Equal("p1_House", Adjust.Config.ExternalDeviceId);
            SkyConsentManager.isPlayerAgeMinor = true;
            adjust.OnCCPAOptOutChanged(false);
            Assert.False(Adjust.IsEnabled);
        }

        [Fact]
        public void SH_08_ImpressionRevenueToProviders()
        {
            MetaManager meta = Start();
            SkyAnalyticsAdImpression impression = new SkyAnalyticsAdImpression { revenue = 0.00123, guid = "g1", adViewContext = "Shop_Daily", platform = "AppLovin", adType = "REWARDED" };
            SkyAdjustMMPProvider adjust = meta.GetSubManager<SkyAnalyticsSubManager>().mmps.OfType<SkyAdjustMMPProvider>().First();
            adjust.LogImpression(impression);
            adjust.LogImpression(impression);
            AdjustAdRevenue revenue = Assert.Single(Adjust.TrackedAdRevenues);
            Assert.Equal("Shop", revenue.CallbackParameters["AdViewContext"]);
            Assert.Equal("Daily", revenue.CallbackParameters["OptContext"]);
            Assert.Single(Tokens(SkyAdjustEvent.AdView_All));
            BaseTenjin tenjin = SkyMMPProviderTenjin.GetTenjinInstance();
            tenjin.Events.Clear();
            meta.GetSubManager<SkyAnalytics>().mmps.OfType<SkyMMPProviderTenjin>().First().LogAdImpression(impression);
            Assert.Equal(new BaseTenjin.SentEvent("rv_finish_x10000", "12"), Assert.Single(tenjin.Events));
        }

        [Fact]
        public void SH_09_RevenueMilestones()
        {
            MetaManager meta = Start();
            SingularSDK.Events.Clear();
            SkyAnalytics.LogNetRevChangedAds(480, 1020, 480, 1020);
            Assert.Equal(new[] { "500", "750", "1000" }, SingularSDK.Events.Where(e => e.Name == "TotalNetRevThreshold").Select(e => e.Args["sng_attr_level"]));
            SkyAnalyticsSubManager.LogNetRevChanged(new SkyAnalyticsRevChangedData(2.5, 7.2, 0, 0, 0, 0, 0));
            Assert.Equal(new[] { "2", "3", "4", "5", "6" }, Tokens(SkyAdjustEvent.RevThresholdRv001));
            Assert.Equal(new[] { "0", "3" }, Tokens(SkyAdjustEvent.RevThresholdRv003));
            Assert.Equal(new[] { "0" }, Tokens(SkyAdjustEvent.RevThresholdRv006));
        }

        [Fact]
        public void SH_10_AdjustPurchaseEvents()
        {
            MetaManager meta = Start();
            SkyAdjustMMPProvider adjust = meta.GetSubManager<SkyAnalyticsSubManager>().mmps.OfType<SkyAdjustMMPProvider>().First();
            adjust.LogPurchase("USD", 9.99m, "gems", "T1", "", 10);
            adjust.LogPurchase("USD", 9.99m, "gems", "T1", "", 10);
            AdjustEvent netRev = Assert.Single(Adjust.TrackedEvents, e => e.EventToken == SkyAdjustEventTokens.GetToken(SkyAdjustEvent.NetRevPurchase));
            Assert.Equal(6.993, netRev.Revenue.Value, 6);
            Assert.Equal(2, Tokens(SkyAdjustEvent.SdkPurchaseNoRev).Length);
            Assert.Equal(6, Tokens(SkyAdjustEvent.SdkAeoPurchaseEst).Length);
            Assert.Equal(6, Tokens(SkyAdjustEvent.SdkAeoPurchaseEst2x).Length);
        }

        [Fact]
        public void SH_11_ProgressionMilestones()
        {
            MetaManager meta = Start();
            Player(meta, "p", 0, ServerTimeSubManager.serverTimeUtc);
            EngineLoop.RunFrame(1f / 30f);
            SkyAnalytics cafe = meta.GetSubManager<SkyAnalytics>();
            SkyFirebaseAnalyticsSubManager firebase = meta.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            cafe.mmps.OfType<SkyMMPProviderFirebase>().First().LogStars(7, 23);
            Assert.Equal(new[] { "STARS_10", "STARS_15", "STARS_20" }, firebase.sentEvents.Where(e => e.name == "unlock_achievement").Select(e => ((SkyFirebaseParamString)e.parameters[0]).value));
            cafe.mmps.OfType<SkyMMPProviderTapjoy>().First().LogStars(20, 120);
            Assert.Equal(new[] { "STAR_30:1", "STAR_50:1", "STAR_100:1" }, meta.GetSubManager<SkyOfferwallSubManager>().sentEvents);
            meta.GetSubManager<SkyAnalyticsSubManager>().mmps.OfType<SkyAdjustMMPProvider>().First().LogGardenPrestige(1, 3, 2, 0);
            Assert.Single(Tokens(SkyAdjustEvent.PrestigeBig));
            Assert.Single(Tokens(SkyAdjustEvent.PrestigeAny));
        }

        [Fact]
        public void SH_14_OutfitBoxGetEvent()
        {
            Start();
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
            Player(meta, "p", 5, new DateTimeOffset(2025, 6, 1, 0, 0, 0, TimeSpan.Zero));
            Assert.Equal(ConfigUtilExt.ABModes.AdMon3ForcedInter, ConfigUtilExt.GetCurABTestMode());
            Player(meta, "p", 5, new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero));
            Assert.Equal(ConfigUtilExt.ABModes.House, ConfigUtilExt.GetCurABTestMode());
            ClientConfig.config.abTestOverride = 1006;
            Assert.Equal(ConfigUtilExt.ABModes.October2026Control, ConfigUtilExt.GetCurABTestMode());
            ClientConfig.config.abTestOverride = 999;
            Assert.Throws<UnityException>(() => ConfigUtilExt.GetCurABTestMode());
        }

        [Fact]
        public void SH_23_ExperimentFlags()
        {
            MetaManager meta = Start();
            ClientConfig.config.abTestOverride = (int)ConfigUtilExt.ABModes.AdMon2RvX2HasSkipItPass;
            Assert.Equal(9, ConfigUtilExt.GetAdMon2ExperimentValues());
            ClientConfig.config.abTestOverride = 0;
            Player(meta, "p", 0, new DateTimeOffset(2025, 10, 1, 12, 0, 0, TimeSpan.Zero));
            Assert.True(ConfigUtilExt.IsAdMon3ForcedInter());
            Player(meta, "p", 0, new DateTimeOffset(2025, 8, 25, 0, 0, 0, TimeSpan.Zero));
            Assert.False(ConfigUtilExt.IsAdMon3ForcedInter());
        }
    }
}
