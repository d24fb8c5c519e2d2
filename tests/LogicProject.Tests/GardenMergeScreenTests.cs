using System.Linq;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.View;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class GardenMergeScreenTests
    {
        [Fact]
        public void AG_65_SelectingABubbleShowsNoSellAndAPlainItemShowsSell()
        {
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            StartTests.Run(() =>
            {
                new GameObject("MetaManager").AddComponent<MetaManager>();
                GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
                manager.context.Game.guideManager.completedGuideIds.AddRange(GuideAISubController.controllers.ConvertAll(guide => guide.GetGuideId()));
                manager.context.Game.SetPlayerStat(PlayerStat.StarCount, 2);
                MergeEventDef.Register(new MergeEventDef { templateId = "GEMagicSchool", eventType = MergeEventType.MagicSchool, startAt = now - 60, endAt = now + 3600 });
                for (int frame = 0; frame < 10; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                HouseGame house = manager.houseContext.Game;
                MergeItem bubble = house.MergeBoardCreateItem("MBItemMagicTome_03Template", new MergeSpawnContextBoard(house.mergeEventManager.board.FindClosestVacantLoc(house, new Vector2Int(0, 0))), MergeItemStatus.Bubble, false);
                MergeItem item = house.MergeBoardCreateItem("MBItemMagicTome_03Template", new MergeSpawnContextBoard(house.mergeEventManager.board.FindClosestVacantLoc(house, new Vector2Int(0, 0))), MergeItemStatus.Default, false);

                manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<MergeHudButton>().button.onClick.Invoke();
                for (int frame = 0; frame < 5; frame++)
                {
                    EngineLoop.RunFrame(0.1f);
                }
                UIMergeEventView mergeView = MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIMergeEventView>();
                UIMergeItemContextButtonSell sell = mergeView.itemDescriptionView.contextButtons.OfType<UIMergeItemContextButtonSell>().Single();

                mergeView.boardView.GetItemView(bubble.uuid).OnButtonPress();
                Assert.Equal(bubble.uuid, mergeView.boardView.SelectedItem);
                Assert.False(sell.gameObject.activeSelf);

                mergeView.boardView.GetItemView(item.uuid).OnButtonPress();
                Assert.True(sell.gameObject.activeSelf);
                Assert.Equal("+1", sell.lootAmountText.text);
            });
            MergeEventDef.GetById("GEMagicSchool").endAt = now - 1;
        }
    }
}
