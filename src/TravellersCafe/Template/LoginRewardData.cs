using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// One day of a login reward calendar: the reward it gives.
    /// </summary>
    public class LoginRewardItemData
    {
        /// <summary>
        /// The day's caption, e.g. "Day 3".
        /// </summary>
        public string name;
        public LootData.Chest reward;
    }

    /// <summary>
    /// A login reward calendar: one reward a day, in order. The first day resets at the daily reset (07:00 UTC)
    /// or, with isUseRelativeTime, firstTimeOffsetSec after the first claim.
    /// </summary>
    public class LoginRewardData
    {
        static List<LoginRewardData> loginRewards = new List<LoginRewardData>
        {
            new LoginRewardData("WeeklyLoginRewardData", new[]
            {
                new LootData.Chest(SpecType.ACORNS, 500),
                new LootData.Chest(SpecType.GEMS, 5),
                new LootData.Chest(SpecType.FLOUR, 250),
                new LootData.Chest(SpecType.ACORNS, 1500),
                new LootData.Chest(SpecType.GEMS, 10),
                new LootData.Chest(SpecType.FLOUR, 750),
                new LootData.Chest(SpecType.GEMS, 25),
            }),
        };

        public string templateId;
        public LoginRewardItemData[] items;
        public bool isUseRelativeTime;
        public long firstTimeOffsetSec;

        public LoginRewardData(string templateId, LootData.Chest[] rewards)
        {
            this.templateId = templateId;
            items = new LoginRewardItemData[rewards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                items[i] = new LoginRewardItemData { name = $"Day {i + 1}", reward = rewards[i] };
            }
        }

        public static List<LoginRewardData> GetAll()
        {
            return loginRewards;
        }

        public static LoginRewardData GetById(string templateId)
        {
            return templateId == null ? null : loginRewards.Find(data => data.templateId == templateId);
        }
    }
}
