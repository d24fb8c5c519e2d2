namespace Miraren.TravellersCafe.AI
{
    public partial class StoryBeatAISubController
    {
        /// <summary>
        /// As StartStory(storyId), for a tutorial that passes its own context.
        /// </summary>
        public void StartStory(GameLogicContext context, string storyId) =>
            StoryBeatAISubControllerExtension.StartStory(context, this, storyId);
    }
}
