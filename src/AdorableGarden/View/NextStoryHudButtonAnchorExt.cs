/*
 * Shows the next-story HUD button only while the story manager names a target unit (id above zero)
 * and a next story id, and the game reports that story can start.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class NextStoryHudButtonAnchorExt
    {
        public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, NextStoryHudButtonAnchor hudButtonAnchor)
        {
            var hasTargetUnit = game.storyManager.targetUnitId > 0;
            var storyId = game.storyManager.nextStoryId;

            if (!hasTargetUnit || storyId == null)
                return false;

            return game.IsCanStartStory(storyId);
        }
    }
}
