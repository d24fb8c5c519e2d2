using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A battle pass and its reward tiers; the tiers in use are cached, halved under the easier
    /// battle-pass experiment.
    /// </summary>
    public class BattlePassDef : TemplateBase<BattlePassDef>
    {
        public BattlePassRewardTier[] _rewardTiers;
        public BattlePassRewardTier[] _cachedRewardTiers;

        public static BattlePassDef GetById(string templateId)
        {
            return Find(templateId);
        }

        public void InitRewardTiers() => BattlePassDefExt.InitRewardTiers(this);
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
