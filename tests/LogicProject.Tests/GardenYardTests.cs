using Miraren;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenYardTests
    {
        [Fact]
        public void YardPrestigeHoldsLoadingPast2_5SecondsThenSwitchesToGarden()
        {
            bool loadingAt2s = false, loadingAfter = true;
            SkyScene scene = SkyScene.Yard;
            StartTests.Run(() =>
            {
                new GameObject("MetaManager").AddComponent<MetaManager>();
                EngineLoop.RunFrame(0.5f);
                MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.Yard);
                new GameObject("YardPrestige").AddComponent<YardPrestigeGameManager>();
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.RunFrame(0.5f);
                }
                loadingAt2s = MetaManager.instance.skySceneManager.isLoading;
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.RunFrame(0.5f);
                }
                loadingAfter = MetaManager.instance.skySceneManager.isLoading;
                scene = MetaManager.instance.skySceneManager.curSkyScene;
            });
            Assert.True(loadingAt2s);
            Assert.False(loadingAfter);
            Assert.Equal(SkyScene.Garden, scene);
        }

        [Fact]
        public void HouseDecorIsFiledByTypeCountedAndRemovedById()
        {
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "GYRug", decorType = HouseDecorType.Carpet });
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "GYPaper", decorType = HouseDecorType.Wallpaper });
            HouseManager houseManager = new HouseManager();
            House request = new House(HouseType.Request, "GYHouse");
            houseManager.houseV2[HouseCategory.Request] = new System.Collections.Generic.List<House> { request };
            House house = houseManager.GetHouse(HouseType.Request);
            house.AddHouseDecor(new HouseDecor(1, "GYRug", Vector2.zero, Vector2.one, true, true));
            house.AddHouseDecor(new HouseDecor(2, "GYRug", Vector2.zero, Vector2.one, true, true));
            house.AddHouseDecor(new HouseDecor(3, "GYPaper", Vector2.zero, Vector2.one, false, false));
            house.RemoveHouseDecor(1);
            house.FlipHouseDecorInstance(2);

            Assert.Same(request, house);
            Assert.Null(houseManager.GetHouse(HouseType.Ours()));
            Assert.Equal(1, house.CountHouseDecor("GYRug"));
            Assert.Equal(3, house.GetFirstHouseDecorsByType(HouseDecorType.Wall).instanceId);
            Assert.Equal(-1f, house.GetHouseDecor(2).scale.x);
            houseManager.ModifyDecorOwnedCount("GYRug", 2);
            houseManager.ModifyDecorOwnedCount("GYRug", -5);
            houseManager.ModifyDecorUsedCount("GYRug", 1, true);
            Assert.Equal(0, houseManager.GetHouseDecorOwnedCount("GYRug"));
            Assert.Equal(0, houseManager.GetHouseDecorUsedCount("GYRug", false));
            Assert.Equal(1, houseManager.GetHouseDecorUsedCount("GYRug", true));
        }
    }
}
