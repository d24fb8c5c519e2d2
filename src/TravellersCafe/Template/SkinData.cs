using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A staff skin's template: whose skin it is, its rarity (a DEFAULT skin is the staff's own look) and the
    /// bonus it gives at each level.
    /// </summary>
    public partial class SkinData
    {
        public enum Rarity
        {
            DEFAULT,
            Normal,
            Rare,
            Epic,
            Legendary,
            Basic = DEFAULT,
        }

        static Dictionary<string, SkinData> templateIdToSkin = new Dictionary<string, SkinData>();

        public string templateId;
        public string name;
        public string staffTemplateId;
        public Rarity rarity;
        public bool isCanLevel;
        public SkyAssetSprite[] fullSprites;
        public List<LootData.Chest> customBonuses = new List<LootData.Chest>();

        public SkinData(string templateId, string staffTemplateId, Rarity rarity)
        {
            this.templateId = templateId;
            name = templateId;
            this.staffTemplateId = staffTemplateId;
            this.rarity = rarity;
            isCanLevel = rarity != Rarity.DEFAULT;
        }

        public static void Add(SkinData skin)
        {
            templateIdToSkin[skin.templateId] = skin;
        }

        public static SkinData GetSkinDataById(string templateId)
        {
            if (templateId == null)
            {
                return null;
            }
            templateIdToSkin.TryGetValue(templateId, out SkinData skin);
            return skin;
        }

        public static List<SkinData> GetSkinsByRarity(Rarity rarity)
        {
            return new List<SkinData>(templateIdToSkin.Values).FindAll(skin => skin.rarity == rarity);
        }

        /// <summary>
        /// The skin's bonus at lvl (the last level's past the end; none for a skin without bonuses).
        /// </summary>
        public LootData.Chest GetBonus(int lvl)
        {
            return customBonuses.Count == 0 ? null : customBonuses[UnityEngine.Mathf.Clamp(lvl - 1, 0, customBonuses.Count - 1)];
        }
    }
}
