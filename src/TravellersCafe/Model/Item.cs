using LootData;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// Something lying in a room for the player to pick up (coins, tokens ...): what it gives and where it is.
    /// </summary>
    public class Item
    {
        public long instanceId;
        public string templateId;
        public string roomTemplateId;
        public Vector2 pos;
        public Chest reward;
        /// <summary>
        /// Items dropped together share a group id.
        /// </summary>
        public string groupId;
    }
}
