using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The yard's model: its decor slots, honey boxes and the upgrades on offer. Its room names
    /// the yard template.
    /// </summary>
    public partial class YardGame : CoreGame
    {
        public int yardLvl;
        public DecorSlotsManager decorSlotsManager = new DecorSlotsManager();
        public ItemBoxManager itemBoxManager = new ItemBoxManager();
        /// <summary>
        /// The cached unlock/upgrade offers; purchases find the chosen one in it by reference.
        /// </summary>
        public LootChoice[] decorUpgradeChoices;
        private LootChest[] prestigeRewardCache;

        public Action<ModelEventDecorSlotUpgradedData> ModelEventDecorSlotUpgraded;
        public Action<ModelEventDecorUpdatedData> ModelEventDecorUpdated;
        public Action<ModelEventItemBoxUpdatedData> ModelEventItemBoxUpdated;
        public Action<ModelEventDecorUpgradeChoiceChangedData> ModelEventDecorUpgradeChoiceChanged;

        public Room yard { get { return room; } }
        public string yardTemplateId { get { return room.templateId; } }

        public void SetDecorUpgradeChoices(LootChoice[] choices)
        {
            decorUpgradeChoices = choices;
            ModelEventDecorUpgradeChoiceChanged?.Invoke(EventDataPool.instance.GetModelEventDecorUpgradeChoiceChangedData(choices));
        }

        public void SetPrestigeRewardCache(LootChest[] rewards)
        {
            prestigeRewardCache = rewards;
        }

        public LootChest[] GetPrestigeRewardCache()
        {
            return prestigeRewardCache;
        }
    }
}
