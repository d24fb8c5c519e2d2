using Miraren.TravellersCafe;
using Miraren;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using CoreGameSettings = Miraren.CoreGameSettings;

namespace LogicProject.Tests
{
    public class CafeProgressionTests
    {
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            return new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
        }

        [Fact]
        public void TreasureHuntMapSpotsDoNotOverlapAndTheLastRolledTypeFallsBackToItsBaseWeight()
        {
            CoreGameScene scene = StartCafe();
            TreasureHuntMap updated = null;
            scene.game.ModelEventTreasureHuntMapUpdated += data => updated = data.map;

            scene.ai.GetSubController<TreasureHuntSubController>().GenerateTreasureHuntMap();

            TreasureHuntManager manager = scene.game.treasureHuntManager;
            TreasureHuntMap map = manager.treasureHuntMap;
            Assert.Same(map, updated);
            Assert.InRange(map.digSpots.Count, 4, 5);
            Assert.InRange(map.decors.Count, 2, 4);
            Assert.NotNull(TreasureHuntMapData.GetMapDataById(map.templateId));
            for (int i = 0; i < map.digSpots.Count; i++)
            {
                Assert.Equal(i, map.digSpots[i].instanceId);
                foreach (TreasureHuntDecor decor in map.decors)
                {
                    Assert.False(map.digSpots[i].IsIntersecting(decor));
                }
            }
            var last = map.digSpots[map.digSpots.Count - 1].specType;
            Assert.Equal(TreasureHuntSettings.GetSettings().GetDigBaseWeight(last), manager.GetWeight(last).weight);
            EngineLoop.Reset();
        }

        [Fact]
        public void RoomCameraGlidesToTheNewRoomAndStopsThere()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            RoomsSubView rooms = scene.view.GetSubView<RoomsSubView>();
            RoomCameraScroller scroller = rooms.roomScroller;
            Assert.Equal(rooms.GetRoomPositionInWorldSpace(settings.cafeRoomId), (Vector2)scroller.roomCamera.transform.position);

            scroller.SetRoom(scene.view, settings.campRoomId, false);
            for (int i = 0; i < 120 && scroller.isScrolling; i++)
            {
                EngineLoop.RunFrame(1f / 30f);
            }

            Assert.False(scroller.isScrolling);
            Assert.Equal(rooms.GetRoomPositionInWorldSpace(settings.campRoomId), (Vector2)scroller.roomCamera.transform.position);
            scroller.SetRoom(scene.view, "NoSuchRoomData", true);
            Assert.Equal(rooms.GetRoomPositionInWorldSpace(settings.campRoomId), (Vector2)scroller.roomCamera.transform.position);
            EngineLoop.Reset();
        }

        [Fact]
        public void BreadPlacedQuestsCountEachAddedBreadUpToTheirTarget()
        {
            CoreGameScene scene = StartCafe();
            Quest breadQuest = new Quest { questType = QuestType.BreadPlaced, target = 2 };
            Quest bakeQuest = new Quest { questType = QuestType.BakeBread, target = 1 };
            scene.game.AddQuest(breadQuest);
            scene.game.AddQuest(bakeQuest);
            var handler = new ModelEventBreadAddedAIHandler();
            scene.game.ModelEventBreadAdded += data => handler.Execute(scene.ai.context, data);

            for (int i = 0; i < 3; i++)
            {
                scene.game.AddBread(new Bread { breadId = "Bread" + i });
            }

            Assert.Equal(2, breadQuest.count);
            Assert.Equal(0, bakeQuest.count);
            EngineLoop.Reset();
        }

        [Fact]
        public void AStoryPauseLockHoldsTheGuestsUntilReleased()
        {
            CoreGameScene scene = StartCafe();
            Unit unit = scene.game.CreateUnit("Rabbit01GuestUnitData");
            scene.game.GetRoomByTemplateId(CoreGameSettings.GetSettings().cafeRoomId).UnitEnterRoom(unit);
            AIUnit guest = new AIUnit(unit);
            scene.ai.unitInstanceToAiUnit.Add(unit.instanceId, guest);
            AIActionCook cook = new AIActionCook(0.2f, "PancakeRecipeData");
            guest.AddAiAction(cook);
            scene.ai.IncPauseLock("StoryBeat");
            EngineLoop.RunFrame(0.5f);
            EngineLoop.RunFrame(0.5f);
            Assert.NotEqual(AIActionStatus.Done, cook.status);
            scene.ai.DecPauseLock("StoryBeat");
            EngineLoop.RunFrame(0.5f);
            EngineLoop.RunFrame(0.5f);
            Assert.Equal(AIActionStatus.Done, cook.status);
            EngineLoop.Reset();
        }

        [Fact]
        public void TC_34_DailyQuestsOpenWithAClaimQuestAndShareTwelveQuestPoints()
        {
            CoreGameScene scene = StartCafe();
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            DecorData.GetDecorById("CafeTable1Decor").perks.Add(new LootData.Chest(SpecType.Star, ConfigUtil.GetBattlePassUnlockStars()));
            scene.game.SetTutorialComplete(settings.lastBasicTutorialId);

            EngineLoop.RunFrame(0.3f);

            var quests = scene.game.questManager.quests;
            Assert.Equal(QuestType.BcpClaim, quests[0].questType);
            Assert.Equal(1, quests[0].count);
            Assert.Equal(1, quests[0].target);
            Assert.Equal(SpecType.BATTLE_PASS_POINT, quests[0].rewards[0].specType);
            Assert.Equal(30, quests[0].rewards[0].dropCount.RoundToInt());
            int questPoints = 0;
            for (int i = 1; i < quests.Count; i++)
            {
                LootData.Chest passPoints = quests[i].rewards[quests[i].rewards.Length - 1];
                Assert.Equal(SpecType.BATTLE_PASS_POINT, passPoints.specType);
                Assert.InRange(passPoints.dropCount.RoundToInt(), 10, 40);
                questPoints += passPoints.dropCount.RoundToInt() / 10;
            }
            Assert.Equal(12, questPoints);
            Assert.Equal(quests.Count, scene.game.playerStatsManager.GetStats(PlayStats.NumQuestGenerated));
            EngineLoop.Reset();
        }

        [Fact]
        public void BattlePassTierIsTheLastOneThePointsReachAndAnEndedSeasonCountsNothing()
        {
            BattlePassSeasonData season = BattlePassSeasonData.GetActive();
            Assert.Equal(-1, season.GetRewardIndexByPoints(season.rewardTiers[0].req - 1));
            Assert.Equal(0, season.GetRewardIndexByPoints(season.rewardTiers[0].req));
            Assert.Equal(3, season.GetRewardIndexByPoints(season.rewardTiers[4].req - 80));
            Assert.Equal(season.rewardTiers.Length - 1, season.GetRewardIndexByPoints(int.MaxValue));

            var manager = new BattlePassManager { battlePassId = season.id, battlePassPoints = 420, freeClaimed = 2 };
            Assert.Equal(420, manager.GetBattlePassPoints());
            manager.battlePassId = "EndedSeasonData";
            Assert.Equal(0, manager.GetBattlePassPoints());
            Assert.Equal(-1, manager.GetFreeClaimed());
            Assert.Equal(420, manager.GetBattlePassPoints(false));
        }
    }
}
