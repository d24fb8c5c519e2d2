/*
 * Extends the special unit template with a rarity, a stars requirement and a bonus chest per
 * level. Its lookups go through GetUnitById and GetAllUnitDatas and keep only entries that are
 * FairyUnitData.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A fairy's template: its rarity, the stars needed before its egg can come, and its bonus per level.
    /// </summary>
    public partial class FairyUnitData : SpecialUnitData
    {
        public enum Rarity
        {
            None,
            Common,
            Rare,
            Epic,
            /// <summary>
            /// The upper-case names share values with the mixed-case ones, so either spelling
            /// parses to the same rarity and compares equal.
            /// </summary>
            COMMON = Common,
            RARE = Rare,
            EPIC = Epic,
        }

        public Rarity rarity;
        public long starsReq;
        public List<LootData.Chest> bonusByLvl = new List<LootData.Chest>();

        public FairyUnitData(string templateId, float movespeed, string buffId, Rarity rarity, long starsReq) : base(templateId, movespeed, buffId)
        {
            this.rarity = rarity;
            this.starsReq = starsReq;
        }

        public LootData.Chest GetBonus(int lvl)
        {
            // Level 1 reads the first entry, and levels are clamped into the list. With 3 entries,
            // level 0 gives index 0 and level 5 gives index 2; an empty list gives null.
            return bonusByLvl.Count == 0 ? null : bonusByLvl[UnityEngine.Mathf.Clamp(lvl - 1, 0, bonusByLvl.Count - 1)];
        }

        public static FairyUnitData GetById(string templateId)
        {
            // The as cast gives null when the id is unknown or names a unit that isn't a fairy.
            return GetUnitById(templateId) as FairyUnitData;
        }

        public static List<FairyUnitData> GetAllFairyData()
        {
            // Units that aren't fairies become null in the conversion and are then filtered out.
            return GetAllUnitDatas().ConvertAll(data => data as FairyUnitData).FindAll(data => data != null);
        }

        public static List<FairyUnitData> GetByRarity(Rarity rarity)
        {
            return GetAllFairyData().FindAll(data => data.rarity == rarity);
        }
    }
}
