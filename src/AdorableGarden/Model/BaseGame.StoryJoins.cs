namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The story and avatar lookups the views ask the game for (kept apart from the game's state).
    /// </summary>
    public partial class BaseGame
    {
        /// <summary>
        /// Whether the story's unlock requirements are met (StoryBeatAISubControllerExt).
        /// </summary>
        public bool IsCanStartStory(string storyId) => AI.StoryBeatAISubControllerExt.IsCanStartStory(this, storyId);

        /// <summary>
        /// The book and story indexes a chapter requirement stands for in this game's chapters.
        /// </summary>
        public (int, int) GetRemappedChapterReq(Loot.LootChest chapReq) => AI.StoryBeatAISubControllerExt.GetRemappedChapterReq(this, chapReq);

        public Avatar GetAvatarByUnitTemplateId(string unitTemplateId) => AvatarGameExt.GetAvatarByUnitTemplateId(this, unitTemplateId);
    }
}
