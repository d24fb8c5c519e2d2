using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// A switch to a scene this root holds, by scene: the garden reloaded after a garden prestige
        /// restarts the garden (ReloadGarden) and ends the prestige's loading screen, and the
        /// prestige ceremony starts once nothing loads.
        /// </summary>
        void OnSkySceneChanged(SkyScene skyScene)
        {
            switch (skyScene)
            {
                case SkyScene.GardenGame:
                    ReloadGarden();
                    MetaManager.instance.skySceneManager.LoadingEnd("PRESTIGE-MOVE");
                    MetaManager.instance.skySceneManager.LoadingEnd("PRESTIGE-RENOVATE");
                    break;
            }
        }

        /// <summary>
        /// The garden as its scene loads it for the sub-chapter the prestige moved to: the old garden's
        /// units and dropped items leave and its room unloads, with its floors' unlock and level-up
        /// widgets, its unlock screen and the prestige screen that led here; the sub-chapter's garden
        /// (the one played on when no data names the chapter) starts with fresh floors, no garden resources (gold, raw honey) and its own quests,
        /// at the garden level of the gardens finished (the model's and the player stat's, which scale its costs),
        /// while the player's meta state (gems, honey, outfits, pets, stats, house and yard) stays; the quest button
        /// sets its bars for the new garden's count of quests as a new HUD does; its room is built again, and the AI's
        /// dispatchers and the sub-controllers that seat the garden's units (gardeners, bears, avatars and pets) start again.
        /// </summary>
        void ReloadGarden()
        {
            GardenGame game = context.Game;
            GardenSubView gardenSubView = context.View.GetSubView<GardenSubView>();
            foreach (Floor floor in game.floorManager.floors.Values)
            {
                foreach (Unit unit in new List<Unit>(floor.unitsManager.units.Values))
                {
                    floor.UnitExitFloor(unit);
                }
                foreach (long itemInstanceId in floor.itemsManager.items.Keys)
                {
                    context.View.GetSubView<ItemsSubView>().RemoveItemView(game, context.View, itemInstanceId);
                }
            }
            gardenSubView.GardenView.OnUnload();
            Destroy(gardenSubView.GardenView.gameObject);
            if (gardenSubView.FloorUnlockHoverWidget != null)
            {
                Destroy(gardenSubView.FloorUnlockHoverWidget.gameObject);
            }
            if (gardenSubView.FloorLevelUpWidget != null)
            {
                Destroy(gardenSubView.FloorLevelUpWidget.gameObject);
            }
            if (gardenSubView.FloorUnlockView != null)
            {
                gardenSubView.FloorUnlockView.RequestClose();
            }
            MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlay<GardenPrestigeView>()?.RequestClose();
            gardenSubView.FloorUnlockHoverWidget = null;
            gardenSubView.FloorLevelUpWidget = null;
            gardenSubView.FloorUnlockView = null;

            ChapterTemplate chapterTemplate = ChapterTemplate.GetChapterByIndex(game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ChapterNum));
            string gardenTemplateId = chapterTemplate?.GetSubChapterByIndex(game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SubchapterNum)) ?? game.gardenTemplateId;
            game.gardenLvl = PrestigeGardenAISubControllerExt.ComputePrestigeCount(game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ChapterNum), game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SubchapterNum));
            game.SetPlayerStat<int>(PlayerStat.GardenLevel, game.gardenLvl);
            game.floorManager = new FloorManager();
            game.InitFloors(GardenTemplate.GetGardenTemplateById(gardenTemplateId));
            foreach (SpecType specType in new List<SpecType>(game.gardenResourceManager.resources.Keys))
            {
                game.ModifyResourceCount(specType, IdleNum.zero - game.GetResourceCount(specType), AnalyticsSource.GardenChapter);
            }
            game.questManager = new QuestManager();
            game.cachedQuests = null;
            BuildGardenRoom();

            context.Ai.aiDispatchCore = new AIDispatchCoreGarden();
            context.Ai.GetAISubController<QuestAISubController>().Initialize();
            context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<QuestHudButton>().OnPostInitialize();
            context.Ai.GetAISubController<FloorAISubController>().isFirstUpdate = false;
            context.Ai.GetAISubController<BearAISubController>().isFirstUpdate = false;
            context.Ai.GetAISubController<PetGardenAISubController>().isFirstUpdate = false;
        }
    }
}
