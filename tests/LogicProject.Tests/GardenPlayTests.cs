using System.Collections.Generic;
using System.Linq;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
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
        public void AG_01_CoreSendsAnInvestorToItsDispatcherAndADefaultDispatcherOnce()
        {
            string output = StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                for (int frame = 0; frame < 300; frame++)
                    EngineLoop.RunFrame(1f / 30f);
                AIDispatchCoreGarden core = context.Ai.aiDispatchCore;
                Unit mamaBear = context.Game.floorManager.GetFloor("LoungeFloorDef").unitsManager.units.Values.Single(unit => unit.templateId == "MamaBear001GuestUnitTemplate");
                Assert.Equal(new[] { mamaBear.instanceId }, core.aiDispatchMamaBear.unitIds);
                Assert.Null(mamaBear.ai.defaultAIDispatcher);
                Assert.DoesNotContain(mamaBear.instanceId, core.unitIds);

                long investorId = context.Ai.CreateNewInvestor();
                Assert.Contains(investorId, core.unitIds);
                EngineLoop.RunFrame(0.1f);
                Assert.Contains(investorId, core.aiDispatchInvestor.unitIds);
                Assert.DoesNotContain(investorId, core.unitIds);
                Assert.Equal(new[] { mamaBear.instanceId }, core.aiDispatchMamaBear.unitIds);
            });
            Assert.DoesNotContain("Exception", output);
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
    
        [Fact]
        public void AG_08_CropLevelUpDropsACrateForEachNewSlotAndPricesByLevel()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                RoomTemplate.Register(new RoomTemplate
                {
                    templateId = "PlayRoom", cropMaxSlots = 4, cropMaxLvl = 5, cropNumSlotsByLvl = new[] { 0, 2, 4, 4 },
                    cropSetDefs = new[] { new CropSetDef { templateId = "CropA", cropSetPlacementId = "CropSetA", costCoeff = new IdleNum(100), costPowBase = new IdleNum(1.5) } }
                });
                context.game.room.templateId = "PlayRoom";
                RoomView roomView = context.view.GetSubView<GardenSubView>().GardenView;
                PlacementCropSet cropSetPt = new GameObject("CropSetA").AddComponent<PlacementCropSet>();
                cropSetPt.placementId = "CropSetA";
                cropSetPt.transform.SetParent(roomView.transform, false);
                cropSetPt.crops = Enumerable.Range(0, 4).Select(i =>
                {
                    PlacementCrop crop = new GameObject("Crop" + i).AddComponent<PlacementCrop>();
                    crop.transform.SetParent(cropSetPt.transform, false);
                    return crop;
                }).ToArray();
                List<long> crateSlots = new List<long>();
                context.game.room.ModelEventItemDropped += data => crateSlots.Add(context.game.itemsManager.Get(data.itemInstanceId).chest.dropLvl);
                CropAISubController crops = context.Ai.GetAISubController<CropAISubController>();
                context.game.GrantLoot(LootChest.ChestGold(new IdleNum(1000000)));

                crops.ConsumeCostAndUnlockCrop("CropA");
                crops.ConsumeCostToLvlUpCrop("CropA");
                Assert.Equal(new long[] { 0, 2, 3 }, crateSlots);
                Assert.All(context.game.itemsManager.items.Values, item => Assert.Equal(SpecType.CROP_SLOT, item.chest.specType));

                crops.ConsumeCostToLvlUpCrop("CropA");
                Assert.Equal(3, context.game.cropManager.GetCropSetById("CropA").lvl);
                Assert.Equal(3, crateSlots.Count);
                double expected = 100 * 1.5 * 1.5 * (double)CoreGameExt.GetCostDifficultyMul(context.game);
                Assert.Equal(expected, (double)context.game.GetCropLvlUpCost("CropA").dropCount, 0);
            });
        }
    }
}
