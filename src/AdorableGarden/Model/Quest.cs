using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A garden quest: done once curProgress reaches tgtProgress; rewardChoice is what its claim
    /// offers.
    /// </summary>
    public abstract partial class Quest
    {
        public IdleNum tgtProgress;
        public IdleNum curProgress = IdleNum.zero;
        public LootChoice rewardChoice;
        public double startAt;

        protected Quest(IdleNum tgtProgress)
        {
            this.tgtProgress = tgtProgress;
        }
    }

    public class QuestCollectCoins : Quest
    {
        public QuestCollectCoins(int numCoins) : base(new IdleNum(numCoins))
        {
        }
    }

    public class QuestCollectGold : Quest
    {
        public QuestCollectGold(IdleNum gold) : base(gold)
        {
        }
    }

    public class QuestCropLvl : Quest
    {
        public string cropTemplateId;

        public QuestCropLvl(string cropTemplateId, int lvl) : base(new IdleNum(lvl))
        {
            this.cropTemplateId = cropTemplateId;
        }
    }

    public class QuestTotalCropLvl : Quest
    {
        public QuestTotalCropLvl(int totalLvl) : base(new IdleNum(totalLvl))
        {
        }
    }

    /// <summary>
    /// Finish the story beats of a garden chapter (pool and garden index); progress is 1 once none
    /// is left.
    /// </summary>
    public class QuestStory : Quest
    {
        public int poolIndex;
        public int gardenIndex;
        public int questIndex;

        public QuestStory(int poolIndex, int gardenIndex, int questIndex) : base(IdleNum.one)
        {
            this.poolIndex = poolIndex;
            this.gardenIndex = gardenIndex;
            this.questIndex = questIndex;
        }
    }

    /// <summary>
    /// The garden's current quest and how many quests were generated and claimed.
    /// </summary>
    public class QuestManager
    {
        public Quest quest;
        public int questsCompleted;
        public int questsGenerated;
    }
}
