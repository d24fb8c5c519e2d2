/*
 * Registers fairy egg templates in a static dictionary by id. Callers look one up by id or list
 * them by rarity.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A fairy egg's template: its rarity and look.
    /// </summary>
    public class FairyEggData
    {
        static Dictionary<string, FairyEggData> templateIdToEgg = new Dictionary<string, FairyEggData>();

        public string templateId;
        public FairyUnitData.Rarity rarity;
        public SkyAssetPrefab spritePrefab;
        public SkyAssetSprite spriteAsset;

        public FairyEggData(string templateId, FairyUnitData.Rarity rarity)
        {
            this.templateId = templateId;
            this.rarity = rarity;
        }

        public static void Add(FairyEggData egg)
        {
            // A repeated id replaces the earlier egg.
            templateIdToEgg[egg.templateId] = egg;
        }

        public static FairyEggData GetById(string templateId)
        {
            // Guards against a null key, which a dictionary lookup would throw on.
            if (templateId == null)
            {
                return null;
            }
            templateIdToEgg.TryGetValue(templateId, out FairyEggData egg);
            return egg;
        }

        public static List<FairyEggData> GetFairyEggsByRarity(FairyUnitData.Rarity rarity)
        {
            // Copies the values before filtering, so the result is a new list, empty when no egg
            // has that rarity.
            return new List<FairyEggData>(templateIdToEgg.Values).FindAll(egg => egg.rarity == rarity);
        }
    }
}
