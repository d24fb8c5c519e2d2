using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A login reward calendar: one reward a day, in order. The first day resets at the daily reset (07:00 UTC)
    /// or, with isUseRelativeTime, firstTimeOffsetSec after the first claim.
    /// </summary>
    public class LoginRewardData
    {
        public class Item
        {
            public LootData.Chest reward;
        }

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
        public Item[] items;
        public bool isUseRelativeTime;
        public long firstTimeOffsetSec;

        public LoginRewardData(string templateId, LootData.Chest[] rewards)
        {
            this.templateId = templateId;
            items = System.Array.ConvertAll(rewards, reward => new Item { reward = reward });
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
