/*
 * Runs the gardener-hiring guide. It finds a floor that is waiting for a staff pick and opens the
 * selection overlay. On the first run it also plays a three-line tutorial dialog under an input
 * lock. It then waits for the player's pick and submits it through the floor AI sub-controller.
 * The same floor search drives both the trigger and the execution, so the guide only acts while
 * some floor still qualifies. If the view closes without a pick, nothing is chosen; if the hire
 * fails, the error text is shown. OnDone logs a tutorial-completed analytics event.
 */
using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIChooseGardenerSubController : GuideAISubController
    {
        public override string GetGuideId()
        {
            return "ChooseGardener";
        }

        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            return GetReadyToChooseGardenerFloor(gardenContext.Game) != null;
        }

        /// <summary>
        /// Returns the id of the first qualifying floor, in the floor map's enumeration order. A
        /// floor qualifies when its lvl is 0 or more, it has no staff assigned, it has staff
        /// choices and it is not a lounge floor. Returns null when the player gate fails or no
        /// floor qualifies.
        /// </summary>
        private string GetReadyToChooseGardenerFloor(GardenGame game)
        {
            var gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);

            int minPlayerLvl = 0;
            int minPlayerLvlCount = 1;
            int minHarvest = 0;
            // By default the gate needs level 0 with a level count of 1. Under the retention
            // config it needs level 0 with a level count of 0 and three harvests.
            if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                minPlayerLvl = 0;
                minPlayerLvlCount = 0;
                minHarvest = 3;
            }

            var playerLvl = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PlayerLevel);
            var playerLvlCount = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PlayerLevelCount);
            // The quest index is used as the harvest total. The gate compares level, then level
            // count, then harvests in order. With the defaults, level 0 with count 0 is rejected,
            // while count 1 passes whatever the harvests. Under the retention config, level 0 with
            // count 0 and two harvests is rejected, and three harvests pass.
            var totalHarvest = game.GetQuestIndex();

            //head off any excessive early guide triggers
            if (playerLvl < minPlayerLvl || (playerLvl == minPlayerLvl && playerLvlCount < minPlayerLvlCount) ||
                (playerLvl == minPlayerLvl && playerLvlCount == minPlayerLvlCount && totalHarvest < minHarvest))
            {
                return null;
            }

            foreach (var keyValPair in game.floorManager.floors)
            {
                var floor = keyValPair.Value;
                if (floor.lvl < 0 || !string.IsNullOrEmpty(floor.staffId) || floor.staffChoice == null)
                    continue;

                var floorDef = gardenTemplate.GetFloorDefById(floor.floorId);

                // Lounge floors are passed over, so a lounge that is waiting for a pick never
                // triggers this guide.
                if (!(floorDef is LoungeFloorDef))
                    return floor.floorId;
            }

            return null;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            var floorId = GetReadyToChooseGardenerFloor(gardenContext.Game);
            if (floorId == null)
                yield break;

            var choices = gardenContext.Game.floorManager.GetFloor(floorId).staffChoice;
            var selectView = OpenGardenerSelectView(gardenContext, floorId, choices);

            // The dialog plays only until this guide id is recorded as completed. Later runs go
            // straight to waiting for the pick, with the overlay already open.
            if (!gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId()))
            {
                //looks like this conversation is the 1st time ever
                var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
                TutorialViewExt.StartInputLock(tutorialView);

                yield return TutorialViewExt.ShowSpeechDialog(tutorialView, yardContext.Game, yardContext.View,
                    new DialogSequence(new[]
                    {
                        new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, "Guide/ChooseGardener/A_HireGardener"),
                        new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, "Guide/ChooseGardener/B_SpecialPerks"),
                        new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, "Guide/ChooseGardener/C_Choose")
                    }), true);

                TutorialViewExt.EndInputLock(tutorialView);
                // Mark GuideAIChooseGardenerSubController as done
                gardenContext.Game.guideManager.SetGuideCompleted(GetGuideId());
            }

            // -1 means no selection yet. The loop below waits until onSelected reports an index of
            // 0 or more, or the view closes unpicked, which ends the guide to trigger again.
            int choiceIndex = -1;
            int costIndex = -1;
            // The handler writes captured locals, which the loop below polls once per frame.
            selectView.onSelected += (int choiceInd, int costInd) =>
            {
                choiceIndex = choiceInd;
                costIndex = costInd;
            };

            while (choiceIndex < 0 && selectView.IsOpen)
                yield return null;
            if (choiceIndex < 0)
                yield break;

            var floorAI = gardenContext.Ai.GetAISubController<FloorAISubController>();
            var isDone = false;
            string chooseErr = null;
            // ChooseGardener reports back through a callback, where a null or empty error means
            // success. The coroutine keeps yielding until that callback sets isDone.
            floorAI.ChooseGardener(floorId, choiceIndex, costIndex, (err) =>
            {
                chooseErr = err;
                isDone = true;
            });

            while (!isDone)
                yield return null;

            // On success the overlay is asked to close. On failure the error string is shown as
            // system text, the selection view is left open, and the coroutine still ends.
            if (string.IsNullOrEmpty(chooseErr))
            {
                selectView.RequestClose();
            }
            else
            {
                MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(chooseErr);
            }
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            SkyAnalyticsSubManager.LogTutorialCompleted("Custom_TutorialFullyComplete");
        }

        private GardenerLootChoiceSelectView OpenGardenerSelectView(GardenLogicContext gardenContext, string floorId,
            Loot.LootChoice[] choices)
        {
            var view = MetaManager.instance.view.GetSubView<OverlaySubView>().Create<GardenerLootChoiceSelectView>(
                new SkyAssetPrefab(AssetLoadType.RuntimeResources, "gardengame/ui/gardenerselect/prefabs", "GardenerLootChoiceSelectView"));
            view.Initialize(gardenContext.Game, gardenContext.View, floorId, choices);
            MetaManager.instance.view.GetSubView<OverlaySubView>().Open(view);
            return view;
        }
    }
}
