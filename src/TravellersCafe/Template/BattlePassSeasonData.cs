using System;
using System.Collections.Generic;
using Miraren.Numeric;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A battle-pass season: when it runs (unix seconds), its reward tiers (each unlocked at req points, with a
    /// free and a premium reward) and the gem price of unlocking the next tier.
    /// </summary>
    public partial class BattlePassSeasonData
    {
        public class RewardTier
        {
            public int req;
            public LootData.Chest freeItem;
            public LootData.Chest premItem;
        }

        static List<BattlePassSeasonData> seasons = new List<BattlePassSeasonData> { CreateSeason("BattlePassSeason01Data", 30) };

        public string id;
        public long startAt;
        public long endAt;
        public RewardTier[] rewardTiers;
        public LootData.Chest tierUnlockCost;

        /// <summary>
        /// A season running from 2024 to 2036 whose tier i needs (i + 1) * 100 points and pays acorns (free) and
        /// gems (premium).
        /// </summary>
        static BattlePassSeasonData CreateSeason(string id, int numTiers)
        {
            var season = new BattlePassSeasonData
            {
                id = id,
                startAt = new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds(),
                endAt = new DateTimeOffset(2036, 1, 1, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds(),
                rewardTiers = new RewardTier[numTiers],
                tierUnlockCost = new LootData.Chest(SpecType.GEMS, 20),
                priceLow = LootData.Chest.ChestIAPProduct(id + "Premium", id + "PremiumAndroid", id + "PremiumChina"),
                priceHigh = LootData.Chest.ChestIAPProduct(id + "Elite", id + "EliteAndroid", id + "EliteChina"),
            };
            for (int i = 0; i < numTiers; i++)
            {
                season.rewardTiers[i] = new RewardTier
                {
                    req = (i + 1) * 100,
                    freeItem = new LootData.Chest(SpecType.ACORNS, 100 * (i + 1)),
                    premItem = new LootData.Chest(SpecType.GEMS, 5 + i / 5 * 5),
                };
            }
            return season;
        }

        public static BattlePassSeasonData GetById(string id)
        {
            return id == null ? null : seasons.Find(season => season.id == id);
        }

        /// <summary>
        /// The season running now, or null.
        /// </summary>
        public static BattlePassSeasonData GetActive()
        {
            return seasons.Find(season => season.IsActive());
        }

        public bool IsActive()
        {
            long nowUnix = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            return startAt <= nowUnix && nowUnix <= endAt;
        }

        /// <summary>
        /// The last tier the points reach, or -1 below the first tier.
        /// </summary>
        public int GetRewardIndexByPoints(int points)
        {
            int index = -1;
            while (index + 1 < rewardTiers.Length && rewardTiers[index + 1].req <= points)
            {
                index++;
            }
            return index;
        }
    }
}
