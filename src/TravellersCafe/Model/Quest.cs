namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A daily quest: count of target things of questType done, and the rewards it pays once claimed.
    /// </summary>
    public partial class Quest
    {
        public QuestType questType;
        public int count;
        public int target;
        public LootData.Chest[] rewards;
        public bool isRewardClaimed;
    }
}
