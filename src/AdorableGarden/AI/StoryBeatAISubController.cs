/*
 * Forwards the story controller's ticks, its dialog wait and its story start to
 * StoryBeatAISubControllerExt, always with the context before the controller. It also keeps a
 * Unity Coroutine handle alongside.
 */
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Chapter stories: unlock by progress, story units and scripted scenes (StoryBeatAISubControllerExt).
    /// </summary>
    public class StoryBeatAISubController : GardenAISubController
    {
        /// <summary>
        /// A Unity Coroutine handle kept on the controller; nothing in this class starts or stops
        /// it.
        /// </summary>
        public Coroutine storyCoroutine;

        public override void OnUpdate(GardenLogicContext context, float deltaTime) => StoryBeatAISubControllerExt.OnUpdate(context, this, deltaTime);

        /// <summary>
        /// deltaTime is not forwarded: the four-a-second story tick gets only the context and the
        /// controller.
        /// </summary>
        public override void OnUpdateFourFPS(GardenLogicContext context, float deltaTime) => StoryBeatAISubControllerExt.OnUpdateFourFPS(context, this);

        public void OnWaitForStoryDialogOpen(GardenLogicContext context, string storyId) => StoryBeatAISubControllerExt.OnWaitForStoryDialogOpen(context, this, storyId);

        /// <summary>
        /// doneCallback is an Action with no arguments, handed on to the extension.
        /// </summary>
        public void StartStory(GardenLogicContext context, string storyId, Action doneCallback) => StoryBeatAISubControllerExt.StartStory(context, this, storyId, doneCallback);
    }
}
