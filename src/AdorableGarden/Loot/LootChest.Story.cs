using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// The story requirement chest and the perk text the outfit views read.
    /// </summary>
    public partial class LootChest
    {
        /// <summary>
        /// A story requirement: the chapter in prop1 and the story (sub-chapter) index in prop2,
        /// as StoryBeatAISubControllerExt.GetRemappedChapterReq reads them.
        /// </summary>
        public static LootChest ChestChapCompletionRate(int chapter, int storyEnum) => new LootChest(SpecType.ChapComopletionRate, IdleNum.one) { prop1 = chapter.ToString(), prop2 = storyEnum.ToString() };

        public StringParamLoc GetGearPerkDescription() => GearUtil.GetGearPerkDescription(this);
    }
}
