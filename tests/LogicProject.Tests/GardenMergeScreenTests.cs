using System.Linq;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.Loot;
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
        /// <summary>
        /// Starts the garden with the Magic School event running, puts a Tome (tier 3) on the board as a
        /// bubble and as a plain item, and opens the merge event screen from the garden HUD's button.
        /// </summary>
        static UIMergeEventView OpenMergeScreen(long now, out HouseGame house, out MergeItem bubble, out MergeItem item)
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
            house = manager.houseContext.Game;
            MergeBoard board = house.mergeEventManager.board;
            bubble = house.MergeBoardCreateItem("MBItemMagicTome_03Template", new MergeSpawnContextBoard(board.FindClosestVacantLoc(house, new Vector2Int(0, 0))), MergeItemStatus.Bubble, false);
            item = house.MergeBoardCreateItem("MBItemMagicTome_03Template", new MergeSpawnContextBoard(board.FindClosestVacantLoc(house, new Vector2Int(0, 0))), MergeItemStatus.Default, false);
            manager.context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<MergeHudButton>().button.onClick.Invoke();
            for (int frame = 0; frame < 5; frame++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            return MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<UIMergeEventView>();
        }

        [Fact]
        public void AG_65_SelectingABubbleShowsNoSellAndAPlainItemShowsSell()
        {
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            StartTests.Run(() =>
            {
                UIMergeEventView mergeView = OpenMergeScreen(now, out HouseGame house, out MergeItem bubble, out MergeItem item);
                Assert.True(mergeView.IsInitialized);
                UIMergeItemContextButtonSell sell = mergeView.itemDescriptionView.contextButtons.OfType<UIMergeItemContextButtonSell>().Single();

                mergeView.boardView.GetItemView(bubble.uuid).OnButtonPress();
                Assert.Equal(bubble.uuid, mergeView.boardView.SelectedItem);
                Assert.False(sell.gameObject.activeSelf);
                Assert.True(mergeView.itemDescriptionView.contextButtons.OfType<UIMergeItemContextButtonDelete>().Single().gameObject.activeSelf);

                mergeView.boardView.GetItemView(item.uuid).OnButtonPress();
                Assert.True(sell.gameObject.activeSelf);
                Assert.Equal("+1", sell.lootAmountText.text);
            });
            MergeEventDef.GetById("GEMagicSchool").endAt = now - 1;
        }

        [Fact]
        public void SellingTheSelectedItemTakesItOffTheBoardForItsValueInEventCurrency()
        {
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            StartTests.Run(() =>
            {
                UIMergeEventView mergeView = OpenMergeScreen(now, out HouseGame house, out MergeItem bubble, out MergeItem item);
                double coins = (double)house.mergeEventManager.resourceManager.Get(SpecType.SpecType_Merge4);
                mergeView.boardView.GetItemView(item.uuid).OnButtonPress();
                mergeView.itemDescriptionView.contextButtons.OfType<UIMergeItemContextButtonSell>().Single().OnClick();
                Assert.Null(house.mergeEventManager.board.GetBoardItemByUuid(item.uuid));
                Assert.Null(mergeView.boardView.GetItemView(item.uuid));
                Assert.Equal(coins + 1, (double)house.mergeEventManager.resourceManager.Get(SpecType.SpecType_Merge4));
            });
            MergeEventDef.GetById("GEMagicSchool").endAt = now - 1;
        }
    }
}
