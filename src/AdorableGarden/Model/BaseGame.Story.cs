using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    public partial class BaseGame
    {
        public OutfitManager outfitManager = new OutfitManager();
        public Action<ModelEventOutfitEquippedData> ModelEventOutfitEquipped;
        public Action<ModelEventOutfitLvlData> ModelEventOutfitLvl;
        public Action<ModelEventOutfitShardCountChangedData> ModelEventOutfitShardCountChanged;
        public Action<ModelEventGearEquippedData> ModelEventGearEquipped;
        public Action<ModelEventStoryIdUpdatedData> ModelEventStoryIdUpdated;
        public Action<ModelEventEquippedPetChangedData> ModelEventEquippedPetChanged;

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
