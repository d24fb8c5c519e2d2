namespace Miraren.AdorableGarden.AI
{
    public partial class GardenLogicContext
    {
        public void OnWaitForStoryDialogOpen(StoryBeatAISubController controller, string storyId) => StoryBeatAISubControllerExt.OnWaitForStoryDialogOpen(this, controller, storyId);
    }
}
