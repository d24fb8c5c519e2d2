using System.Collections.Generic;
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
    }
}
