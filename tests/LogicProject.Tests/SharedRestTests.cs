using System;
using System.Linq;
using LootData;
using Miraren;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using Xunit;
using static LogicProject.Tests.SharedAdsTests;

namespace LogicProject.Tests
{
    /// <summary>
    /// Jobs of the shared part that waited for the game cores: the cafe analytics providers, the ads sub-manager,
    /// loot, util, config, the meta UI widgets and the notifications.
    /// </summary>
    public class SharedRestTests : IDisposable
    {
        readonly SharedAdsTests fixture = new SharedAdsTests();

        public void Dispose() => fixture.Dispose();

        [Fact]
        public void SH_08_TenjinImpressionRevenue()
        {
            MetaManager meta = Start();
            BaseTenjin tenjin = SkyMMPProviderTenjin.GetTenjinInstance();
            tenjin.Events.Clear();
            meta.GetSubManager<SkyAnalytics>().mmps.OfType<SkyMMPProviderTenjin>().First().LogAdImpression(new SkyAnalyticsAdImpression { revenue = 0.00123, guid = "g1" });
            Assert.Equal(new BaseTenjin.SentEvent("rv_finish_x10000", "12"), Assert.Single(tenjin.Events));
        }

        [Fact]
        public void SH_09_SingularRevenueMilestones()
        {
            Start();
            SingularSDK.Events.Clear();
            SkyAnalytics.LogNetRevChangedAds(480, 1020, 480, 1020);
            Assert.Equal(new[] { "500", "750", "1000" }, SingularSDK.Events.Where(e => e.Name == "TotalNetRevThreshold").Select(e => e.Args["sng_attr_level"]));
        }

        [Fact]
        public void SH_11_StarMilestones()
        {
            MetaManager meta = Start();
            SharedAdsTests.Player(meta, "p", 0, ServerTimeSubManager.serverTimeUtc);
            Frame();
            SkyAnalytics cafe = meta.GetSubManager<SkyAnalytics>();
            cafe.mmps.OfType<SkyMMPProviderFirebase>().First().LogStars(7, 23);
            Assert.Equal(new[] { "STARS_10", "STARS_15", "STARS_20" }, meta.GetSubManager<SkyFirebaseAnalyticsSubManager>().sentEvents.Where(e => e.name == "unlock_achievement").Select(e => ((SkyFirebaseParamString)e.parameters[0]).value));
            cafe.mmps.OfType<SkyMMPProviderTapjoy>().First().LogStars(20, 120);
            Assert.Equal(new[] { "STAR_30:1", "STAR_50:1", "STAR_100:1" }, meta.GetSubManager<SkyOfferwallSubManager>().sentEvents);
        }

        [Fact]
        public void SH_24_DecorAcornCostsScaledAndFloored()
        {
            CoreGame game = new GameObject("CoreGameScene").AddComponent<CoreGameScene>().game;
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            DecorData perkDecor = new DecorData("SH24PerkDecor", settings.cafeEntranceDecorSlotId, true);
            perkDecor.perks.Add(new Chest(SpecType.Cus_IncomeMulDecorCost, -0.13, settings.cafeRoomId));
            DecorData costDecor = new DecorData("SH24CostDecor", settings.cafeEntranceDecorSlotId, true) { costs = new[] { Chest.ChestAcorn(1000), new Chest(SpecType.Gem, 5) } };
            DecorData.Add(perkDecor);
            DecorData.Add(costDecor);
            Assert.Same(costDecor.costs, ConfigUtil.GetModifiedDecorCosts(game, costDecor));
            game.GetDecorSlot(settings.cafeEntranceDecorSlotId).UnlockDecor(perkDecor.templateId);
            Chest[] costs = ConfigUtil.GetModifiedDecorCosts(game, costDecor);
            Assert.Equal(850, (long)costs[0].dropCount);
            Assert.Same(costDecor.costs[1], costs[1]);
        }
    }
}
