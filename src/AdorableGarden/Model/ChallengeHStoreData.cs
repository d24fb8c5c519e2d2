using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The challenge gacha store of the challenge the player is entering (challengeHouseEventId,
    /// challengeHouseDefId): the items rolled (null until the first roll), how often it was bought
    /// and rerolled by ad. A new challenge starts it over.
    /// </summary>
    public class ChallengeHStoreData
    {
        public string challengeHouseEventId;
        public string challengeHouseDefId;
        public LootChest[] gachaItems;
        public int boughtTimes;
        public int reRollTimes;
    }
}
