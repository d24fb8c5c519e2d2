using System;
using System.Linq;
using Miraren;
using Miraren.Account;
using Miraren.Ads;
using Miraren.CrossPromo;
using Miraren.Util.Config;
using Xunit;
using static LogicProject.Tests.SharedAdsTests;

namespace LogicProject.Tests
{
    /// <summary>
    /// Jobs of the shared ads part whose files are still in NotBuilt.props: the ads sub-manager (its cross-promo
    /// worker needs the garden investor AI and the garden save). MetaManager.Awake then also adds SkyAdsSubManager.
    /// </summary>
    public class SharedAdsCoreTests : IDisposable
    {
        readonly SharedAdsTests fixture = new SharedAdsTests();

        public void Dispose() => fixture.Dispose();

        [Fact]
        public void SH_01_ShowAdSkipsOrFallsBackToTheNextWorker()
        {
            MetaManager meta = Start();
            SkyAdsSubManager ads = meta.GetSubManager<SkyAdsSubManager>();
            ads.hasNoAdsPerk = true;
            AdViewState? result = null;
            ads.ShowAd("Shop", s => result = s);
            Assert.Equal(AdViewState.WatchAdsSuccess, result);
            Assert.DoesNotContain("Attempt", fixture.log.ToString());

            ads.hasNoAdsPerk = false;
            Stats(meta).SetPlayerStat(PlayerStat.FirstRVEcpm, 150d);
            SkyAdsApplovinSubWorker appLovin = (SkyAdsApplovinSubWorker)ads.GetSubWorkerByType(typeof(SkyAdsApplovinSubWorker));
            appLovin.weight = 3;
            appLovin.skyAppLovinAds.ForEach(ad => ad.weight = 0);
            result = null;
            ads.ShowAd("Shop", s => result = s);
            for (int i = 0; i < 5 && result == null; i++)
            {
                Frame();
            }
            Assert.Equal(AdViewState.WatchAdsSuccess, result);
            Assert.Equal(1, Stats(meta).GetPlayerStat<int>(PlayerStat.AdWatches));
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
    }
}
