using System.Collections.Generic;
using LootData;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A decor's template. isForPlayer is false for the placeholder a slot shows before the player builds one.
    /// </summary>
    public partial class DecorData
    {
        static Dictionary<string, DecorData> templateIdToDecor = new Dictionary<string, DecorData>();

        public string templateId;
        public string name;
        public string decorSlotId;
        public bool isForPlayer;
        /// <summary>
        /// What having this decor built gives (stars, tips per minute, drops ...), one entry a kind.
        /// </summary>
        public List<Chest> perks = new List<Chest>();
        public List<Chest> bonus => perks;
        /// <summary>
        /// What building it costs before discounts, and what the player must have reached first (null: none).
        /// </summary>
        public Chest[] costs;
        public Chest[] requirements;

        public DecorData(string templateId, string decorSlotId, bool isForPlayer)
        {
            this.templateId = templateId;
            name = templateId;
            this.decorSlotId = decorSlotId;
            this.isForPlayer = isForPlayer;
            decorSetPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "decorset/prefabs", templateId);
        }

        public static void Add(DecorData decor)
        {
            templateIdToDecor[decor.templateId] = decor;
        }

        public static IEnumerable<DecorData> GetAll()
        {
            return templateIdToDecor.Values;
        }

        public static DecorData GetDecorById(string templateId)
        {
            if (templateId == null)
            {
                return null;
            }
            templateIdToDecor.TryGetValue(templateId, out DecorData decor);
            return decor;
        }

        /// <summary>
        /// What building the decor costs the player now (the room's discount applied).
        /// </summary>
        public Chest[] GetCosts(Core.CoreGame game)
        {
            return ConfigUtil.GetModifiedDecorCosts(game, this);
        }

        /// <summary>
        /// The decor shards its cost asks for now; 0 when it is not bought with shards.
        /// </summary>
        public int GetDecorShardCost(Core.CoreGame game)
        {
            int shards = 0;
            foreach (Chest cost in GetCosts(game) ?? new Chest[0])
            {
                if (cost.specType == SpecType.DECOR_SHARD)
                {
                    shards += cost.dropCount.RoundToInt();
                }
            }
            return shards;
        }

        /// <summary>
        /// The stars the decor's unlock requirements ask for; 0 when none does.
        /// </summary>
        public long GetDecorUnlockStarsRequired()
        {
            long stars = 0;
            foreach (Chest requirement in requirements ?? new Chest[0])
            {
                if (requirement.specType == SpecType.Stars)
                {
                    stars += requirement.dropCount.RoundToLong();
                }
            }
            return stars;
        }
    }
}
