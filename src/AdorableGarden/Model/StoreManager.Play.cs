using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    public partial class StoreManager
    {
        public ChallengeHStoreData challengeHStoreData = new ChallengeHStoreData();
    }

    /// <summary>
    /// The challenge house's gacha store: which challenge it belongs to, the items on offer, and how
    /// often the player has rerolled and bought from it in that challenge.
    /// </summary>
    public class ChallengeHStoreData
    {
        public string challengeHouseEventId;
        public string challengeHouseDefId;
        public LootChest[] gachaItems;
        public int reRollTimes;
        public int boughtTimes;
    }
}
