using Miraren.AdorableGarden.AI;
using Miraren;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenHudTests
    {
        [Fact]
        public void TheHudTickShowsTheBattlePassButtonOnceASeasonStarts()
        {
            StartTests.Run(() =>
            {
                new GameObject("MetaManager").AddComponent<MetaManager>();
                GardenLogicContext context = new GameObject("GardenGameManager").AddComponent<GardenGameManager>().context;
                context.Game.guideManager.completedGuideIds.AddRange(GuideAISubController.controllers.ConvertAll(guide => guide.GetGuideId()));
                EngineLoop.RunFrame(1f / 30f);
                BattlePassHudButton hudButton = context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<BattlePassHudButton>();
                Assert.False(hudButton.gameObject.activeSelf);
                long now = global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                BattlePassDef season = new BattlePassDef { templateId = "bp_hud", startAt = now - 60, endAt = now + 3600, _rewardTiers = new[] { new BattlePassRewardTier(100, LootChest.ChestGems(1), LootChest.ChestGems(10)) } };
                BattlePassDef.Register(season);
                try
                {
                    context.Game.SetPlayerStat(PlayerStat.PlayerLevel, 3);
                    for (int frame = 0; frame < 10; frame++)
                        EngineLoop.RunFrame(0.1f);
                    Assert.Equal("bp_hud", hudButton.BattlePassId);
                    Assert.True(hudButton.gameObject.activeSelf);
                }
                finally
                {
                    season.endAt = 0;
                }
            });
        }
    }
}
