using Miraren;
using Miraren.Ads;
using Miraren.Analytics;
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
    }
}
