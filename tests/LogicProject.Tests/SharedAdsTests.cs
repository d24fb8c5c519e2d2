using System;
using Miraren;
using Miraren.Account;
using Miraren.Ads;
using Miraren.Analytics;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    /// <summary>Jobs of the shared ads, analytics and config part whose files are in the build.</summary>
    public class SharedAdsTests
    {
        [Fact]
        public void SH_04_IronSourceResultArrivesFramesLater()
        {
            SkyAdsIronSourceSubWorker worker = new SkyAdsIronSourceSubWorker();
            AdViewState? result = null;
            worker.ShowAd("Shop", s => result = s);
            Assert.Null(result);
            worker.OnUpdate();
            Assert.Equal(AdViewState.SUCCESS, result);

            result = null;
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
        public void SH_12_AdjustTokens()
        {
            Assert.Equal("<ADJUST_TOKEN_QUEST_COMPLETED>", SkyAdjustEventTokens.GetToken(SkyAdjustEvent.QuestCompleted));
            Assert.Equal("000000", SkyAdjustEventTokens.GetToken((SkyAdjustEvent)99));
        }

        [Fact]
        public void SH_13_NormalizeEventIds()
        {
            Assert.Equal("Quest12", AnalyticsEventIdUtil.Normalize("Quest12_Y3"));
            Assert.Equal("Fest", AnalyticsEventIdUtil.Normalize("Fest_H1_Y2", true));
            Assert.Equal("", AnalyticsEventIdUtil.Normalize(null));
        }

        [Fact]
        public void FirebaseStartsOnlyOnceTermsAreAccepted()
        {
            EngineLoop.Reset();
            SkyFirebaseAnalyticsSubManager.isFirebaseAnalyticsInit = false;
            MetaManager meta = new GameObject("MetaManager").AddComponent<MetaManager>();
            EngineLoop.RunFrame(1f / 30f);
            SkyFirebaseAnalyticsSubManager firebase = meta.GetSubManager<SkyFirebaseAnalyticsSubManager>();
            Assert.False(firebase.IsInit());
            PlayerDataSubManager players = meta.GetSubManager<PlayerDataSubManager>();
            players.SetAccount(new dbPlayer { pid = "p1", hash = 7, playerData = new PlayerData { tosAcceptAt = DateTimeOffset.UtcNow } });
            EngineLoop.RunFrame(1f / 30f);
            Assert.True(firebase.IsInit() && SkyFirebaseAnalyticsSubManager.isFirebaseAnalyticsInit);
            Assert.Equal("7", SkyFirebaseAnalyticsSubManager.userId);
            firebase.SkyLogFirebaseEvent("login");
            Assert.Single(firebase.sentEvents);
            EngineLoop.Reset();
        }
    }
}
