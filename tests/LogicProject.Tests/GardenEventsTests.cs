using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenEventsTests
    {
        [Fact]
        public void AG_64_LTECardCountFloorsAtZeroAndTemplateIdThrows()
        {
            LTEGardenGame game = new LTEGardenGame();
            List<int[]> changes = new List<int[]>();
            game.ModelEventLTECardCountChanged += data => changes.Add(new[] { data.oldCount, data.newCount });
            game.ModifyLTECardCount("StaffA", 2);
            game.ModifyLTECardCount("StaffA", -5);
            Assert.Equal(0, game.lteCardsManager.GetCardById("StaffA").count);
            Assert.Equal(new[] { 2, 0 }, changes[1]);
            Assert.Throws<UnityException>(() => LiveEventTypeExtension.ToLTEGardenTemplateId(LiveEventType.RACE_PUNK));
        }

        [Fact]
        public void PetTowerCloneKeepsRunApart()
        {
            PetTowerData run = new PetTowerData(20);
            PetTowerGridLineData line = new PetTowerGridLineData();
            line.Boxes.Add(new PetTowerGridItemData());
            run.Lines[0] = line;
            Assert.True(line.Boxes[0].IsBomb);
            PetTowerData copy = run.Clone();
            copy.Lines[0].Boxes[0].State = PetTowerGridItemData.States.PICKED;
            Assert.True(copy.Lines[0].IsRevealed);
            Assert.False(run.Lines[0].IsRevealed);
        }

        [Fact]
        public void FestivalDefActiveIsTheOneRunningNow()
        {
            long now = global::Miraren.ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            FestivalDef.Register(new FestivalDef { templateId = "FestOld", startAt = now - 900, endAt = now - 100 });
            FestivalDef.Register(new FestivalDef { templateId = "FestNow", startAt = now - 100, endAt = now + 900, eventType = FestivalType.Easter });
            Assert.Equal("FestNow", FestivalDef.GetActive().id);
            Assert.False(FestivalDef.GetById("FestOld").IsActive());
        }

        [Fact]
        public void RaceLeaderboardPredictsPlayerScoreAndReorders()
        {
            AuxRaceManager race = new AuxRaceManager
            {
                leaderboardEntries = new[] { new dbLeaderboardEntry<Avatar> { pid = "rival", score = 50 }, new dbLeaderboardEntry<Avatar> { pid = "me", score = 40 } }
            };
            race.ClientPredictLeaderboardScores("me", 15);
            Assert.Equal("me", race.leaderboardEntries[0].pid);
            Assert.Equal(55, race.GetLeaderboardEntry("me").aiScore);
            Assert.Equal(50, race.GetLeaderboardEntry("rival").aiScore);
        }
    }
}
