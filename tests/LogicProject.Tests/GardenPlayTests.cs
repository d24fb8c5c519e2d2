using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenPlayTests
    {
        static GardenLogicContext StartGarden()
        {
            new GameObject("MetaManager").AddComponent<MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            EngineLoop.RunFrame(1f / 30f);
            return manager.context;
        }

        [Fact]
        public void AG_16_HeartLvlUpNeedsHeartsAndReturnsTheNextLevelsPerk()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                HeartLvlAISubController controller = context.Ai.GetAISubController<HeartLvlAISubController>();
                GardenGame game = context.Game;
                int cost = HeartLvlTemplate.GetHeartLvlTemplate().GetHeartsToNextLvl(0);
                game.GrantLoot(LootChest.ChestHeart(new IdleNum(cost - 1)));

                Assert.Throws<UnityException>(() => controller.ConsumeCostAndLvlUp());
                Assert.Equal(0, game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0));
                Assert.Equal(cost - 1, (double)game.GetResourceCount(SpecType.Heart));

                game.GrantLoot(LootChest.ChestHeart(new IdleNum(1)));
                LootChest[] unlocks = controller.ConsumeCostAndLvlUp();

                Assert.Equal(new[] { HeartLvlTemplate.GetHeartLvlTemplate().GetPerkAtLvl(1) }, unlocks);
                Assert.Equal(1, game.playerStatsManager.GetPlayerStat(PlayerStat.HeartLvl, 0));
                Assert.Equal(0.0, (double)game.GetResourceCount(SpecType.Heart));
            });
        }

        [Fact]
        public void HeartLvlPerkValueIsTheNewestPerkOfItsTypeAndOneWithoutIt()
        {
            StartTests.Run(() =>
            {
                GardenGame game = StartGarden().Game;
                Assert.Equal(1.0, (double)game.GetHeartLvlPerkValue(SpecType.PERK_HIVE_MUL));

                game.SetHeartLvl(3);
                HeartLvlTemplate template = HeartLvlTemplate.GetHeartLvlTemplate();
                Assert.Equal((double)template.GetPerkAtLvl(3).dropCount, (double)game.GetHeartLvlPerkValue(SpecType.PERK_HIVE_MUL));
                Assert.NotEqual((double)template.GetPerkAtLvl(1).dropCount, (double)template.GetPerkAtLvl(3).dropCount);
                Assert.Equal((double)template.GetPerkAtLvl(2).dropCount, (double)game.GetHeartLvlPerkValue(template.GetPerkAtLvl(2).specType));
                Assert.Equal(1.0, (double)game.GetHeartLvlPerkValue(SpecType.HoneyIncrease));
            });
        }
    }
}
