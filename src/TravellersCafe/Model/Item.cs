using LootData;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// Something lying in a room for the player to pick up (coins, tokens ...): what it gives and where it is.
    /// </summary>
    public class Item : TemplateObject
    {
        public long instanceId;
        public string roomTemplateId;
        public Vector2 pos;
        public Chest reward;
        /// <summary>
        /// Items dropped together share a group id.
        /// </summary>
        public string groupId;
        public ItemProperty prop;

        public override string GetInstanceId()
        {
            return instanceId.ToString();
        }

        public override Vector2 GetPos(CoreGame game)
        {
            return pos;
        }

        /// <summary>
        /// What kind of drop an item is (flags): a bonus, one that skips the ad on pickup, a pile ...
        /// </summary>
        [System.Flags]
        public enum ItemProperty
        {
            None = 0,
            NormalItem = 1 << 0,
            Bonus = 1 << 1,
            SkipAds = 1 << 2,
            Spawned = 1 << 3,
            Special = 1 << 4,
            ItemPile = 1 << 5,
            Food = 1 << 6,
            CanServe = 1 << 7,
            Favorite = 1 << 8,
            Equipment = 1 << 9,
            PENDANT = 1 << 10,
            RECIPE = 1 << 11,
            SKY_CURRENCY = 1 << 12,
            STAGING = 1 << 13,
            USABLE = 1 << 14,
            WheatLion = 1 << 15,
        }
    }
}
