/*
 * Plays short story and neighbour scenarios in the headless garden: each test builds the meta and
 * garden managers, advances fixed frames with EngineLoop.RunFrame, fires button click handlers as
 * a player's taps would, and asserts on the game model behind the views. StartTests.Run executes
 * each scenario and returns its captured output, which the neighbour test scans for exceptions.
 * The neighbour tests depend on call order: the AI must tick before the HUD button has couples to
 * show, and the select view must get a frame before its grid cells are read.
 */
using System;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Core;
using Miraren.AdorableGarden.EventsData;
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
    public class GardenStoryTests
    {
        /// <summary>
        /// Builds a fresh garden for one test. The meta manager object is created before the garden
        /// manager, then one 1/30 s frame runs, and only after that frame is the manager's context
        /// read and returned. Tests call it inside StartTests.Run, so every test gets its own
        /// managers.
        /// </summary>
        static GardenLogicContext StartGarden()
        {
            StartTests.SetGardenTestDay();
            new GameObject("MetaManager").AddComponent<global::MetaManager>();
            GardenGameManager manager = new GameObject("GardenGameManager").AddComponent<GardenGameManager>();
            EngineLoop.RunFrame(1f / 30f);
            return manager.context;
        }

        [Fact]
        public void AG_42_ChapterRequirementRemapsToThePlayersChapter()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                Assert.NotNull(context.Ai.GetAISubController<StoryBeatAISubController>());
                // The requirement holds chapter 1 and a second value of 2. Only the first value
                // follows the player's stats. With main chapter 3 and sub chapter 1 the remap
                // gives (3, 2). With the sub chapter raised to 4 it gives (4, 2). The 2 stays as
                // it was in both cases.
                LootChest req = LootChest.ChestChapCompletionRate(1, 2);

                context.Game.SetPlayerStat(PlayerStat.StoryMainChapter, 3);
                context.Game.SetPlayerStat(PlayerStat.StorySubChapter, 1);
                Assert.Equal((3, 2), context.Game.GetRemappedChapterReq(req));

                context.Game.SetPlayerStat(PlayerStat.StorySubChapter, 4);
                Assert.Equal((4, 2), context.Game.GetRemappedChapterReq(req));
            });
        }

        [Fact]
        public void AG_27_NeighbourPerkCostAndInvitedCoupleVisits()
        {
            string output = StartTests.Run(() =>
            {
                NeighborPerkTemplate perk = new NeighborPerkTemplate { bonusByLvl = new LootChest[6] };
                // The perk's six bonus slots are left null, so this checks only the level cost:
                // level 3 costs 70 gems.
                LootChest cost = NeighborPerkTemplateExt.GetCostToLvl(perk, 3);
                Assert.Equal(SpecType.Gem, cost.specType);
                Assert.Equal(70.0, (double)cost.dropCount);

                GardenLogicContext context = StartGarden();
                // The neighbour AI rolls the couples on its first quarter-second tick; the HUD button opens them.
                for (int i = 0; i < 10; i++)
                {
                    EngineLoop.RunFrame(1f / 30f);
                }
                // Ten 1/30 s frames add up to a third of a second, which passes the AI's
                // quarter-second tick. The couples therefore exist before the HUD button opens
                // them, and their count must match the AI's NUM_CHOICES.
                Assert.Equal(AvatarGardenAISubControllerExt.NUM_CHOICES, context.Game.avatarManager.neighborChoices.Length);
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<NeighborHudButton>().button.onClick.Invoke();
                // The cast assumes the front overlay after the tap is the select view; any other
                // overlay fails the test here with a cast error. The following frame lets the grid
                // fill its active cells before they are searched.
                NeighborSelectView selectView = (NeighborSelectView)global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay();
                EngineLoop.RunFrame(1f / 30f);
                // A paid couple is refused with no gems, as a new player holds (the player is told); the free one is invited.
                Assert.Equal(0.0, (double)context.Game.GetResourceCount(SpecType.Gem));
                ((NeighborCell)Array.Find(selectView.scroller.enhancedGrid.GetActiveCells(), c => ((NeighborCell)c).Neighbor.cost?.specType == SpecType.Gem)).buttonCost.onClick();
                // The gem couple's cost tap leaves no invited neighbour, because the new player
                // holds 0 gems (checked just above).
                Assert.Null(context.Game.avatarManager.invNeighbor);
                NeighborCell cell = (NeighborCell)Array.Find(selectView.scroller.enhancedGrid.GetActiveCells(), c => ((NeighborCell)c).Neighbor.cost == null);
                // The free couple's info (a tap on the couple) invites it by its free button, and closes as it comes.
                cell.transform.Find("InfoButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                NeighborInfoView infoView = Assert.IsType<NeighborInfoView>(global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay());
                Assert.True(infoView.buttonFree.gameObject.activeSelf);
                infoView.buttonFree.onClick.Invoke();
                Assert.False(infoView.IsOpen);

                Assert.Same(cell.Neighbor, context.Game.avatarManager.invNeighbor);
                // The HUD button now shows the visiting couple: no invite buttons, the visit's time left; its close closes it.
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<NeighborHudButton>().button.onClick.Invoke();
                infoView = Assert.IsType<NeighborInfoView>(global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay());
                Assert.False(infoView.buttonsPanel.activeSelf);
                Assert.True(infoView.timerPanel.activeSelf);
                infoView.CloseButton.onClick.Invoke();
                Assert.False(infoView.IsOpen);
                // Once the visit starts, the couple choices are cleared and the visit timer still
                // has time left. Both units of the couple are spawned in the garden, so their
                // template ids resolve to non-negative unit ids.
                Assert.Null(context.Game.avatarManager.neighborChoices);
                Assert.True(context.Game.avatarManager.invNeighborUntil.GetSecLeft() > 0f);
                Assert.True(context.Game.GetUnitIdByTemplateId("AvatarNeighborYouUnitTemplate") >= 0);
                Assert.True(context.Game.GetUnitIdByTemplateId("AvatarNeighborPartnerUnitTemplate") >= 0);
            });
            // The captured output of the whole run must not mention an exception anywhere,
            // including ones that were only logged.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheAdNeighbourCoupleShowsOnlyItsAdButtonAndTheWatchedAdStartsTheVisit()
        {
            StartTests.Run(() =>
            {
                GardenLogicContext context = StartGarden();
                for (int i = 0; i < 10; i++)
                {
                    EngineLoop.RunFrame(1f / 30f);
                }
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<NeighborHudButton>().button.onClick.Invoke();
                NeighborSelectView selectView = (NeighborSelectView)global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay();
                EngineLoop.RunFrame(1f / 30f);
                // Cell index 1 is the couple offered for an ad. Its free and gem buttons are
                // hidden and only its ad button is active, in that order of the array.
                NeighborCell cell = (NeighborCell)selectView.scroller.enhancedGrid.GetActiveCells()[1];
                Assert.Equal(new[] { false, false, true }, new[] { cell.buttonFree.gameObject.activeSelf, cell.buttonCost.gameObject.activeSelf, cell.buttonAds.gameObject.activeSelf });

                cell.buttonAds.button.onClick.Invoke();
                for (int i = 0; i < 10; i++)
                {
                    EngineLoop.RunFrame(1f / 30f);
                }

                // The ten frames after the ad tap give the ad time to finish. Its completion alone
                // must invite that cell's couple.
                Assert.Same(cell.Neighbor, context.Game.avatarManager.invNeighbor);
            });
        }
    }
}
