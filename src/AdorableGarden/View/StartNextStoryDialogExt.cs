/*
 * Drives the dialog that previews the next story. Initialize fills the unit info, the title and
 * one unlock-requirement line, then sets the ready icon, the panel and the button state from
 * IsCanStartStory. The start click either shows a system text naming an unmet requirement, or runs
 * the dialog's onStart and closes it. Unload releases the unit info, and any story id update
 * closes the dialog.
 */
using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class StartNextStoryDialogExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, StartNextStoryDialog dialog, string storyId)
        {
            var gardenGame = game as GardenGame;

            var targetUnitSId = game.storyManager.targetUnitId;
            var targetUnit = game.GetUnit(targetUnitSId);
            // Without a target unit the unit info is left as is, but the title and requirement
            // text are still filled.
            if (targetUnit != null)
            {
                dialog.unitInfo.Initialize(game, gameView, targetUnit.templateId);
            }

            var story = StoryDef.GetStoryById(storyId);
            if (story != null)
            {
                dialog.storyTitleText.SetText(story.title);
                LootChest remappedChapterReq = null;
                LootChest totalCropLvlReq = null;
                // Only the last requirement of each of the two spec types is kept, and all other
                // spec types are ignored here.
                foreach (var item in story.unlockReq)
                {
                    if (item.specType == SpecType.RemappedChapter)
                    {
                        remappedChapterReq = item;
                    }
                    else if (item.specType == SpecType.TotalCropLevel)
                    {
                        totalCropLvlReq = item;
                    }
                }
                
                // An unmet chapter requirement takes priority; otherwise the crop-level line is
                // shown whenever such a requirement exists, even if it is already met.
                if (remappedChapterReq != null 
                    && !gardenGame.IsHaveEnoughRemappedChapter(remappedChapterReq))
                {
                    var currentBookIdx = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.BookIdx);
                    var currentStoryIdx = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StoryIdx);
                    var (reqBookIdx, reqStoryIdx) = game.GetRemappedChapterReq(remappedChapterReq);

                    // Indices are stored zero-based and shown one-based. Required book 0, story 2
                    // with current book 0, story 1 is passed as 1, 3, 1, 2.
                    dialog.requirementText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Garden.UnlocksAtGardenCur,
                        reqBookIdx + 1, reqStoryIdx + 1, currentBookIdx + 1, currentStoryIdx + 1));
                }
                else if (totalCropLvlReq != null)
                {
                    // The target is capped by the current max total crops level, and the shown
                    // level by that target. With max 30, required 50 and current 12 the values are
                    // 12 and 30; with max 80, required 50 and current 60 they are 50 and 50.
                    var maxTargetLvl = Math.Min(gardenGame.GetCurrentMaxTotalCropsLevel(), (int)totalCropLvlReq.dropLvl);
                    var currentLvl = Math.Min(maxTargetLvl, gardenGame.GetCurrentTotalCropsLevel());
                    var text = new StringParamLoc(I2.Loc.ScriptLocalization.Garden.UnlocksAtTotalCropLvlLong,
                        currentLvl, maxTargetLvl);
                    dialog.requirementText.SetText(text);
                }

                // Readiness comes from the game rather than from the requirements parsed above, so
                // the icon, the panel and the button match the check the start click makes.
                var isReady = game.IsCanStartStory(storyId);
                dialog.completedIcon.SetActive(isReady);
                dialog.inProgressPanel.SetActive(!isReady);
                dialog.startButton.buttonState = isReady ? ButtonState.Normal : ButtonState.Disabled;
            }
            else
            {
                SkyDebug.LogError($"[StartNextStoryDialogExt].Initialize Story not found [{storyId}]");
            }
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, StartNextStoryDialog dialog)
        {
            dialog.unitInfo.Unload();
        }

        public static void OnStartButtonClick(BaseGame game, BaseGameView gameView, StartNextStoryDialog dialog, string storyId)
        {
            // The click checks readiness again instead of relying on the button state set in
            // Initialize.
            if (!game.IsCanStartStory(storyId))
            {
                var story = StoryDef.GetStoryById(storyId);
                if (story != null)
                {
                    dialog.storyTitleText.SetText(story.title);
                    var subView = MetaManager.instance.view.GetSubView<SystemTextSubView>();
                    LootChest remappedChapterReq = null;
                    LootChest totalCropLvlReq = null;
                    var gardenGame = game as GardenGame;
                    // Unlike Initialize, only unmet requirements are kept here, and the crop
                    // requirement also needs IsHaveEnough to be false. If neither is unmet, no
                    // text is shown.
                    foreach (var item in story.unlockReq)
                    {
                        if (item.specType == SpecType.RemappedChapter 
                            && gardenGame != null)
                        {
                            if (!gardenGame.IsHaveEnoughRemappedChapter(item))
                                remappedChapterReq = item;
                        }
                        else if (gardenGame != null 
                            && !game.IsHaveEnough(item)
                            && item.specType == SpecType.TotalCropLevel)
                        {
                            totalCropLvlReq = item;
                        }
                    }

                    // As in Initialize, the chapter message wins over the crop-level one.
                    if (remappedChapterReq != null)
                    {
                        var (reqBookIdx, reqStoryIdx) = game.GetRemappedChapterReq(remappedChapterReq);
                        subView.ShowSystemText(new StringParamLoc(I2.Loc.ScriptLocalization.Garden.UnlocksAtGarden,
                            reqBookIdx + 1, reqStoryIdx + 1));
                    }
                    else if (totalCropLvlReq != null)
                    {
                        subView.ShowSystemText(new StringParamLoc(I2.Loc.ScriptLocalization.Garden.UnlocksAtTotalCropLvlError));
                    }
                }
            }
            else
            {
                // onStart runs before the close request.
                dialog.onStart?.Invoke();
                dialog.RequestClose();
            }
        }

        public static void OnModelEventStoryIdUpdated(BaseGame game, BaseGameView gameView, StartNextStoryDialog dialog, ModelEventStoryIdUpdatedData eventData)
        {
            // Any story id update closes the dialog, so it does not stay open on an outdated
            // story.
            dialog.RequestClose();
        }
    }
}
