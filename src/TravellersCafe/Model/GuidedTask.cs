namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// One suggested goal: progress towards maxProgress, the reward paid on completion, and uid, the id a
    /// scripted or once-only task is recorded under when done (null for tasks that may come again).
    /// </summary>
    public abstract partial class GuidedTask
    {
        public string uid;
        public int progress;
        public int maxProgress = 1;
        public LootData.Chest reward;

        protected GuidedTask(LootData.Chest reward)
        {
            this.reward = reward;
        }
    }

    public class GuidedTaskBuildDecor : GuidedTask
    {
        public string decorSlotId;
        public string decorId;

        public GuidedTaskBuildDecor(string decorSlotId, string decorId, LootData.Chest reward) : base(reward)
        {
            this.decorSlotId = decorSlotId;
            this.decorId = decorId;
        }
    }

    public class GuidedTaskHireStaff : GuidedTask
    {
        public string staffId;

        public GuidedTaskHireStaff(string staffId, LootData.Chest reward) : base(reward)
        {
            this.staffId = staffId;
        }
    }

    public class GuidedTaskUnlockRecipe : GuidedTask
    {
        public string cafeRecipeId;

        public GuidedTaskUnlockRecipe(string cafeRecipeId, LootData.Chest reward) : base(reward)
        {
            this.cafeRecipeId = cafeRecipeId;
        }
    }

    public class GuidedTaskUnlockRoom : GuidedTask
    {
        public string roomId;

        public GuidedTaskUnlockRoom(string roomId, LootData.Chest reward) : base(reward)
        {
            this.roomId = roomId;
        }
    }

    /// <summary>
    /// Completing a decor set is done once: the task is recorded under the set's uid.
    /// </summary>
    public class GuidedTaskCompleteDecorSet : GuidedTask
    {
        public string decorSetId;

        public GuidedTaskCompleteDecorSet(string decorSetId, LootData.Chest reward) : base(reward)
        {
            this.decorSetId = decorSetId;
            uid = GetUid(decorSetId);
        }

        public static string GetUid(string decorSetId)
        {
            return "CompleteDecorSet_" + decorSetId;
        }
    }

    public class GuidedTaskStory : GuidedTask
    {
        public string storyId;

        public GuidedTaskStory(string storyId, LootData.Chest reward) : base(reward)
        {
            this.storyId = storyId;
        }
    }
}
