using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The AI's part of the story: reveals the next chapter at its decor slot or special guest and plays it;
    /// storyCoroutine runs while a chapter plays.
    /// </summary>
    public partial class StoryBeatAISubController : CoreGameAISubController
    {
        public Coroutine storyCoroutine;

        public override void OnUpdate(float deltaTime) => StoryBeatAISubControllerExtension.OnUpdate(context, this, deltaTime);
        public override void OnUpdateFourFPS() => StoryBeatAISubControllerExtension.OnUpdateFourFPS(context, this);
        public void StartStory(string storyId) => StoryBeatAISubControllerExtension.StartStory(context, this, storyId);
    }
}
