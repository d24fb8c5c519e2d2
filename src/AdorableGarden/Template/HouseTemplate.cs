using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Util;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a house: the decor it needs (id and count), the decor it starts with, the
    /// units living in it, and the garden level it suits (negative for houses that are no show
    /// rooms).
    /// </summary>
    public partial class HouseTemplate : TemplateBase<HouseTemplate>
    {
        public StringIntPair[] decorCount = new StringIntPair[0];
        public StringIntPair[] defaultDecorCount = new StringIntPair[0];
        public string[] unitIds = new string[0];
        public int approxGardenLvl;
        public string reqDes;
        public SkyAssetPrefab viewPrefab;

        public static HouseTemplate GetById(string templateId)
        {
            return Find(templateId);
        }

        public static List<HouseTemplate> GetAll()
        {
            return All.ToList();
        }

        /// <summary>
        /// The first house that needs the decor, or null.
        /// </summary>
        public static HouseTemplate GetByHouseDecorId(string houseDecorTemplateId)
        {
            return All.FirstOrDefault(template => template.decorCount.Any(pair => pair.key == houseDecorTemplateId));
        }

        /// <summary>
        /// How many of the decor the house needs; 0 when it needs none.
        /// </summary>
        public int GetDecorCount(string houseDecorTemplateId)
        {
            return decorCount.FirstOrDefault(pair => pair.key == houseDecorTemplateId)?.value ?? 0;
        }
    }

    /// <summary>
    /// Definition of a house decor: where it goes, its theme tags and its base price (the runtime price is cached).
    /// </summary>
    public partial class HouseDecorTemplate : TemplateBase<HouseDecorTemplate>
    {
        public HouseDecorType decorType;
        public HouseDecorTags decorTag;
        public LootChest cost;
        public LootChest cachedCost;

        public static HouseDecorTemplate GetById(string templateId)
        {
            return Find(templateId);
        }
    }
}
