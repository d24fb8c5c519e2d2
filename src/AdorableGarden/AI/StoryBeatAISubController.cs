using System;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Chapter stories: unlock by progress, story units and scripted scenes (StoryBeatAISubControllerExt).
    /// </summary>
    public class StoryBeatAISubController : AISubController
    {
        public Coroutine storyCoroutine;

        public override void OnUpdate(float deltaTime) => StoryBeatAISubControllerExt.OnUpdate((GardenLogicContext)context, this, deltaTime);

        public override void OnUpdateFourFPS(float deltaTime) => StoryBeatAISubControllerExt.OnUpdateFourFPS((GardenLogicContext)context, this);

        public void OnWaitForStoryDialogOpen(GardenLogicContext context, string storyId) => StoryBeatAISubControllerExt.OnWaitForStoryDialogOpen(context, this, storyId);

        public void StartStory(GardenLogicContext context, string storyId, Action doneCallback) => StoryBeatAISubControllerExt.StartStory(context, this, storyId, doneCallback);
    }
}
