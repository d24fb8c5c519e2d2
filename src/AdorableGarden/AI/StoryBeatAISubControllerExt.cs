/*
 * Runs the garden's story beats. It decides when story content unlocks, picks the next story after
 * the player's last completed one, spawns a guest unit for it when needed, and plays it as a
 * coroutine. The periodic update clears a stale target unit and calls StartNextStory, which fills
 * storyManager.nextStoryId and targetUnitId. StartStory then runs TellStory, which grants rewards,
 * records lastStoryMainChap and lastStorySubChap, and resets nextStoryId to null so a later tick
 * picks the following story. Chapter requirements in unlock chests are remapped against the
 * player's current chapter before they are compared.
 */
using System;
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public static class StoryBeatAISubControllerExt
    {
        public const int STORY_UNLOCK_MAIN_CHAPTER = 0;
        public const int STORY_UNLOCK_SUB_CHAPTER = 1;

        /// <summary>
        /// Stories unlock once the player's main chapter is above 0, or is 0 with sub-chapter at
        /// least 1. For example, (0,0) is locked, while (0,1) and (2,0) are unlocked.
        /// </summary>
        public static bool IsStoryUnlocked(GardenGame game)
        {

            int curPlayerMainChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StoryMainChapter, 0);
            int curPlayerSubChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StorySubChapter, 0);
            return curPlayerMainChap > 0 || (curPlayerMainChap == 0 && curPlayerSubChap >= 1);
        }
        
        /// <summary>
        /// prop1 and prop2 hold the required main and sub chapter. If the player is not strictly
        /// past that point, the requirement is returned unchanged. Otherwise it moves to the
        /// player's current main chapter, keeping the required sub-chapter, and moves one chapter
        /// further when the player's sub-chapter is already past it. Examples: current (1,0) with
        /// required (1,1) gives (1,1); current (3,1) with (1,1) gives (3,1); current (3,2) with
        /// (1,1) gives (4,1).
        /// </summary>
        public static (int, int) GetRemappedChapterReq(BaseGame game, LootChest chapReq)
        {
            int reqInChap = Convert.ToInt32(chapReq.prop1);
            int reqInSubChap = Convert.ToInt32(chapReq.prop2);
            int currInChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StoryMainChapter, 0);
            int currInSubChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StorySubChapter, 0);

            if (!(currInChap > reqInChap || (currInChap == reqInChap && currInSubChap > reqInSubChap)))
            {
                return (reqInChap, reqInSubChap);
            }

            int remappedSubChap = reqInSubChap;
            int remappedChap = currInChap;

            if (currInSubChap > remappedSubChap)
            {
                remappedChap++;
            }

            return (remappedChap, remappedSubChap);
        }
        
        /// <summary>
        /// Compares the player's own chapter with the remapped requirement, counting an exact match
        /// as met. Current (3,1) against required (1,1) remaps to (3,1) and passes. Current (3,2)
        /// remaps to (4,1) and fails.
        /// </summary>
        public static bool IsHaveEnoughRemappedChapter(GardenGame game, LootChest chapReq)
        {
            (int remappedChap, int remappedSubChap) = GetRemappedChapterReq(game, chapReq);
            int currInChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StoryMainChapter, 0);
            int currInSubChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StorySubChapter, 0);

            if (currInChap > remappedChap || (currInChap == remappedChap && currInSubChap >= remappedSubChap))
            {
                return true;
            }

            return false;
        }
        
        public static void OnUpdate(GardenLogicContext context, StoryBeatAISubController controller, float deltaTime)
        {
            // All story updates are skipped unless the story config check passes.
            if (!ConfigUtilExt.IsMay2025_Story())
            {
                return;
            }
            OnUpdateCheckUnit(context, controller, deltaTime);
        }

        public static void OnUpdateFourFPS(GardenLogicContext context, StoryBeatAISubController controller)
        {
            // Nothing is scheduled while a scene is loading.
            if (SkySceneManager.instance.isLoading)
            {
                return;
            }
            
            if (!ConfigUtilExt.IsMay2025_Story())
            {
                return;
            }

            int numOccupiedFloor = context.Game.CalcNumFloorsUnlocked();
            // Stories are only scheduled once more than one floor is unlocked.
            if (numOccupiedFloor <= 1)
            {
                return;
            }
            
            // A target id that no longer resolves to a unit also resets nextStoryId. That way
            // StartNextStory below re-picks the story and, when it needs one, spawns a new guest.
            if (context.game.storyManager.targetUnitId > 0)
            {
                var targetUnit = context.game.GetUnit(context.game.storyManager.targetUnitId);
                if (targetUnit is null)
                {
                    context.game.storyManager.targetUnitId = -1;
                    context.game.storyManager.nextStoryId = null;
                }
                else if (targetUnit.ai?.aiActions is not null && targetUnit.ai.aiActions.Count > 0
                                                              && targetUnit.ai.aiActions[targetUnit.ai.aiActions.Count - 1] is AIActionExit)
                {
                    // Clean up the target if they have left the space
                    context.game.storyManager.targetUnitId = -1;
                    context.game.storyManager.nextStoryId = null;
                }
            }
            
            // Runs after the cleanup above so that a target cleared this tick can be replaced at
            // once.
            StartNextStory(context, controller);
        }

        private static void OnUpdateCheckUnit(GardenLogicContext context, StoryBeatAISubController controller,
            float deltaTime)
        {
        }

        /// <summary>
        /// Opens the start-story dialog only when the current target unit exists and is in the
        /// wait-for-click state. The storyId argument is not read; the dialog shows
        /// storyManager.nextStoryId.
        /// </summary>
        public static void OnWaitForStoryDialogOpen(GardenLogicContext context, StoryBeatAISubController controller,
            string storyId)
        {
            var unitId = context.Game.storyManager?.targetUnitId ?? 0;
            
            Unit unit = context.game.GetUnit(unitId);
            if (unit == null)
            {
                return;
            }

            if (unit.unitState is not UnitStateStoryWaitForClick unitState)
            {
                return;
            }
            
            SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.Addressable, "meta/story/prefabs", "StartNextStoryDialog");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var view = overlaySubView.Create<StartNextStoryDialog>(prefab);
            
            view.Initialize(context.Game, context.View, context.game.storyManager.nextStoryId);
            overlaySubView.Open(view);
            
            // The captured state object is the one the unit held when the dialog opened. Its
            // status is written when the dialog reports a start.
            view.onStart += () =>
            {
                unitState.status = 0;
            };
        }

        //Check available story
        public static bool IsHaveCompletableStoryByGardenChapter(GardenLogicContext context, int gameMainChap, int gameSubChap)
        {
            StoryBeatAISubController storyAi = context.Ai.GetAISubController<StoryBeatAISubController>();
            // Runs the update first so a stale target is cleared and nextStoryId is filled before
            // it is read here.
            OnUpdateFourFPS(context, storyAi);
            
            StoryDef nextStoryDef = StoryDef.GetStoryById(context.Game.storyManager.nextStoryId);
            if(nextStoryDef == null)
            {
                return false;
            }

            if (nextStoryDef.unlockReq == null)
            {
                // no requirements means it's always available
                return true;
            }

            foreach (LootChest req in nextStoryDef.unlockReq)
            {
                // Chapter requirements are checked against the chapter passed in, after remapping,
                // not against the player's stats. Any other requirement goes through IsHaveEnough.
                if (req.specType == SpecType.ChapComopletionRate)
                {
                    var remappedChap = GetRemappedChapterReq(context.Game, req);
                    int reqInChap = remappedChap.Item1;
                    int reqInSubChap = remappedChap.Item2;

                    if (reqInChap > gameMainChap)
                    {
                        return false;
                    }

                    if (reqInChap == gameMainChap && reqInSubChap > gameSubChap)
                    {
                        return false;
                    }
                }
                else if(!context.Game.IsHaveEnough(req))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Throws for any chest that is not a chapter-completion requirement. It returns true when
        /// the given chapter is at or past the remapped requirement, so an exact match also passes.
        /// </summary>
        public static bool CheckChapCompletionRate(BaseGame game, LootChest chapCompletionChest, int gameMainChap, int gameSubChap)
        {
            if (chapCompletionChest.specType != SpecType.ChapComopletionRate)
            {
                throw new UnityException("[StoryBeatGardenAISubControllerExt].CheckChapCompletionRate spec type must be ChapComopletionRate");
            }
            
            var remappedChap = GetRemappedChapterReq(game, chapCompletionChest);
            int reqInChap = remappedChap.Item1;
            int reqInSubChap = remappedChap.Item2;

            if (gameMainChap > reqInChap || (gameMainChap == reqInChap && gameSubChap > reqInSubChap))
            {
                return true;
            }

            if (gameMainChap == reqInChap && gameSubChap == reqInSubChap)
            {
                return true;
            }

            return false;
        }
        
        //Check story to complete
        public static bool IsHaveStoryToCompleteInGameChapter(GardenGame game, int gameMainChap, int gameSubChap)
        {
            int storySubChap;
            // Scans up to three main chapters, starting with the one holding the last completed
            // story.
            for (var i = game.storyManager.lastStoryMainChap; i < game.storyManager.lastStoryMainChap + 3; i++)
            {
                StoryDef[] availableStories = StoryDef.GetStoriesByChapter(i);
                storySubChap = 1;
                
                if (i == game.storyManager.lastStoryMainChap)
                {
                    // In the last story's chapter the scan starts just after that story. The
                    // decrement below turns the 1-based sub-chapter into an array index. For
                    // example, a last story of (2,3) starts chapter 2 at index 3, and chapters 3
                    // and 4 start at index 0.
                    storySubChap = game.storyManager.lastStorySubChap + 1;
                }
                
                if (availableStories is null)
                {
                    continue;
                }
                storySubChap--;
                for (; storySubChap < availableStories.Length; storySubChap++)
                {
                    LootChest[] unlockReqs = availableStories[storySubChap].unlockReq;
                    if (unlockReqs == null)
                    {
                        // no requirements means it's always available
                        return true;
                    }
                    bool isAllMet = true;
                    foreach (var req in unlockReqs)
                    {
                        if (req.specType == SpecType.ChapComopletionRate
                                ? !CheckChapCompletionRate(game, req, gameMainChap, gameSubChap)
                                : !game.IsHaveEnough(req))
                        {
                            isAllMet = false;
                            break;
                        }
                    }
                    
                    // The first story whose requirements are all met ends the scan with true.
                    if (isAllMet)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false for an unknown story id or a non-garden game. Chapter requirements are
        /// tested against the player's own remapped chapter rather than a passed-in one.
        /// </summary>
        public static bool IsCanStartStory(BaseGame game, string storyId)
        {
            StoryDef storyDef = StoryDef.GetStoryById(storyId);
            if (storyDef == null) return false;

            GardenGame? gardenGame = game as GardenGame;
            if (gardenGame == null) return false;

            // no requirements means it's always available
            if (storyDef.unlockReq == null) return true;

            foreach (LootChest req in storyDef.unlockReq)
            {
                if(req.specType == SpecType.ChapComopletionRate)
                {
                    // remap and just check the main and sub chapter
                    if (!IsHaveEnoughRemappedChapter(gardenGame, req))
                    {
                        return false;
                    }
                }
                else if(!game.IsHaveEnough(req))
                {
                    return false;
                }
            }
            
            return true;
        }

        public static void StartStory(GardenLogicContext context, StoryBeatAISubController controller, string storyId, Action doneCallback)
        {
            // Only one story coroutine runs per controller. An existing one is stopped and logged
            // before the new one starts.
            if (controller.storyCoroutine is not null)
            {
                SkyDebug.LogError("[StoryBeatAISubControllerExtension].StartStory a storyCoroutine already exists");
                context.view.StopCoroutine(controller.storyCoroutine);
                controller.storyCoroutine = null;
            }
            
            controller.storyCoroutine = context.view.StartCoroutine(TellStory(context, controller, storyId, doneCallback));
        }

        private static IEnumerator TellStory(GardenLogicContext context, StoryBeatAISubController controller,
            string storyId, Action doneCallback)
        {
            var storyData = StoryDef.GetStoryById(storyId);
            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>()
                .TutorialView;

            // Input stays locked for the whole story and is unlocked only when the coroutine
            // reaches its end.
            tutorialView.StartInputLock();

            // Remove the AI from the dialog state, instead set them to their "default" state
            if (context.game.storyManager.targetUnitId >= 0)
            {
                // The unit leaves its waiting state before the story plays.
                context.game.GetUnit(context.game.storyManager.targetUnitId)?.SetUnitState(null);
            }

            // The story's own coroutine finishes before any reward is granted.
            yield return storyData.TellStory(context);

            foreach (var reward in storyData.rewards)
            {
                context.Game.GrantLoot(reward, AnalyticsSource.Story);
            }
            
            if (context.game.storyManager.targetUnitId >= 0)
            {
                context.game.storyManager.targetUnitId = -1;
            }
            // These two values are where StartNextStory resumes its search for the following
            // story.
            context.Game.storyManager.lastStoryMainChap = storyData.mainChapter;
            context.Game.storyManager.lastStorySubChap = storyData.subChapter;

            // Clearing nextStoryId lets the next periodic update choose a new story.
            SetNextStoryId(context.game, null);
            
            tutorialView.EndInputLock();
            controller.storyCoroutine = null;
            doneCallback?.Invoke();
        }
        
        private static void StartNextStory(GardenLogicContext context, StoryBeatAISubController controller)
        {
            // Nothing is chosen while a story is pending. This includes the "N/A" value set below,
            // which stops the search from repeating on every tick.
            if (context.game.storyManager.nextStoryId != null)
            {
                return;
            }

            if (context.game.storyManager.targetUnitId > 0)
            {
                return;
            }
            
            if (!IsStoryUnlocked(context.Game))
            {
                return;
            }

            int storyMainChap = context.game.storyManager.lastStoryMainChap;
            int storySubChap = context.game.storyManager.lastStorySubChap;
            int nextMainChap = storyMainChap; 
            // The next story is normally the following sub-chapter. If the last chapter is
            // exhausted, it becomes sub-chapter 1 of the next main chapter. For example, a last
            // story of (2,3) in a chapter with three stories gives (3,1).
            int nextSubChap = storySubChap + 1;

            // Advance main chapters if the current one is complete
            if (StoryBeatAISubControllerExt.IsChapterComplete(storyMainChap, storySubChap))
            {
                nextMainChap++; 
                nextSubChap = 1;
            }

            var currentStories = StoryDef.GetStoriesByChapter(nextMainChap);

            // If there isn't a story here
            if (currentStories is null || nextSubChap > currentStories.Length)
            {
                SetNextStoryId(context.game, "N/A");
                return;
            }

            int idx = nextSubChap - 1;

            var storyDef = currentStories[idx];
            context.game.storyManager.targetUnitId = -1;

            AIDispatchStoryUnit aiDispatch = ((AIDispatchCoreGarden)context.Ai.aiDispatchCore).aiDispatchStoryUnit;
            // Stories with a special guest wait until the story-unit dispatcher has room.
            // nextStoryId stays null, so a later tick retries.
            if (storyDef.specialGuestId is not null && aiDispatch.IsMaxCapacity(context))
            {
                return;
            }

            if (storyDef.specialGuestId is not null)
            {
                if (aiDispatch.IsMaxCapacity(context))
                {
                    return;
                }
                
                // The spawned guest becomes the target unit. Stories without a guest leave
                // targetUnitId at -1.
                long unitId = context.CreateNewStoryUnit(storyDef.specialGuestId);
                context.game.storyManager.targetUnitId = unitId;
            }

            SetNextStoryId(context.game, storyDef.templateId);
        }

        /// <summary>
        /// A chapter counts as complete when it has no stories or the sub-chapter has reached the
        /// number of stories in it. An unknown chapter therefore also moves the search on.
        /// </summary>
        private static bool IsChapterComplete(int storyMainChap, int storySubChap)
        {
            var availableStories = StoryDef.GetStoriesByChapter(storyMainChap);

            if (availableStories is null)
            {
                return true;
            }
            
            if (storySubChap < availableStories.Length)
            {
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// Fires the update event with the old and new ids on every call, even when the id is
        /// unchanged.
        /// </summary>
        private static void SetNextStoryId(BaseGame game, string storyId)
        {
            var oldNextStoryId = game.storyManager.nextStoryId;
            game.storyManager.nextStoryId = storyId;
            game.ModelEventStoryIdUpdated?.Invoke(EventDataPool.instance.GetModelEventStoryIdUpdatedData(oldNextStoryId, storyId));
        }
    }
}
