using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden context's join to the daily streak buff, item box quests and loot box race
    /// progress.
    /// </summary>
    public partial class GardenLogicContext
    {
        public void RefreshBuff() => DailyStreakGardenAISubControllerExt.RefreshBuff(this);
        public void OnModelEventItemBoxUpdatedHandler(ModelEventItemBoxUpdatedData eventData) => QuestAISubControllerExt.OnModelEventItemBoxUpdatedHandler(this, eventData);
        public void OnModelEventLootBoxOpenedOnly(string lootboxId) => RaceGardenAISubControllerExt.OnModelEventLootBoxOpenedOnly(this, lootboxId);
    }
}
