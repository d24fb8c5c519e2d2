using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A battle pass and its reward tiers; the tiers in use are cached, halved under the easier
    /// battle-pass experiment.
    /// </summary>
    public partial class BattlePassDef : TemplateBase<BattlePassDef>
    {
        public BattlePassRewardTier[] _rewardTiers;
        public BattlePassRewardTier[] _cachedRewardTiers;
        public long startAt;
        public long endAt;

        public static BattlePassDef GetById(string templateId)
        {
            return Find(templateId);
        }

        public void InitRewardTiers() => BattlePassDefExt.InitRewardTiers(this);

        /// <summary>
        /// Active from startAt to endAt, both inclusive (Unix seconds).
        /// </summary>
        public bool IsActive()
        {
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            return startAt <= now && now <= endAt;
        }

        /// <summary>
        /// The legendary gardener that elite pass owners can invite: the one the elite pass's bonus unlocks.
        /// </summary>
        public string GetBattlePassEliteGuest()
        {
            return System.Array.Find(elitePassBonus, bonus => bonus.specType == SpecType.UnlockBPGardens)?.dropType;
        }
    }

    /// <summary>
    /// The points a tier needs and its free and premium rewards.
    /// </summary>
    public class BattlePassRewardTier
    {
        public int req;
        public LootChest freeItem;
        public LootChest premItem;

        public BattlePassRewardTier(int req, LootChest freeItem, LootChest premItem)
        {
            this.req = req;
            this.freeItem = freeItem;
            this.premItem = premItem;
        }
    }
}
