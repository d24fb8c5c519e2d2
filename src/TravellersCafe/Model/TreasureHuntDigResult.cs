using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// What digging a spot found: the reward (its weight says how good the roll was) and the buffs' bonus rewards.
    /// </summary>
    public class TreasureHuntDigResult
    {
        public int digSpotInstanceId;
        public LootData.Chest reward;
        public byte weight;
        public List<LootData.Chest> bonusRewards = new List<LootData.Chest>();

        public TreasureHuntDigResult(LootData.Chest reward, byte weight)
        {
            this.reward = reward;
            this.weight = weight;
        }
    }
}
