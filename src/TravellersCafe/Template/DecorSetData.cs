using System.Collections.Generic;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A room's decor set: every decor of the room whose set prefix is decorPrefix, and the reward for completing
    /// it. A room's sets are completed in the order they were added.
    /// </summary>
    public class DecorSetData
    {
        static List<DecorSetData> decorSets = CreateDecorSets();

        public string templateId;
        public string roomId;
        public string decorPrefix;
        public string name;
        public LootData.Chest reward;

        public DecorSetData(string templateId, string roomId, string decorPrefix, LootData.Chest reward)
        {
            this.templateId = templateId;
            this.roomId = roomId;
            this.decorPrefix = decorPrefix;
            this.reward = reward;
            name = templateId;
        }

        /// <summary>
        /// The sets the set dialogs name, in order per room: "CafeFarmDecorSetTemplateData" is the cafe's decors
        /// of prefix "Farm"; each pays 20 gems.
        /// </summary>
        static List<DecorSetData> CreateDecorSets()
        {
            var settings = CoreGameSettings.GetSettings();
            var sets = new List<DecorSetData>();
            void AddRoomSets(string roomPrefix, string roomId, params string[] decorPrefixes)
            {
                foreach (string decorPrefix in decorPrefixes)
                {
                    sets.Add(new DecorSetData(roomPrefix + decorPrefix + "DecorSetTemplateData", roomId, decorPrefix, new LootData.Chest(SpecType.GEMS, 20)));
                }
            }
            AddRoomSets("Cafe", settings.cafeRoomId, "Starter", "Farm", "Mopad", "Diner");
            AddRoomSets("Bakery", settings.bakeryRoomId, "Hay", "Cat", "Diner", "Mushroom");
            AddRoomSets("Camp", settings.campRoomId, "Starter", "Cat", "Penguin");
            return sets;
        }

        public static DecorSetData GetDecorSetDataById(string templateId)
        {
            return decorSets.Find(set => set.templateId == templateId);
        }

        /// <summary>
        /// The room's sets in order, or null if it has none.
        /// </summary>
        public static List<DecorSetData> GetDecorSetDataByRoom(string roomId)
        {
            List<DecorSetData> roomSets = decorSets.FindAll(set => set.roomId == roomId);
            return roomSets.Count > 0 ? roomSets : null;
        }

        /// <summary>
        /// The set's decors, slot by slot through the room.
        /// </summary>
        public DecorSetItem[] GetDecorSetItems()
        {
            var items = new List<DecorSetItem>();
            RoomData room = RoomData.GetRoomByTemplateId(roomId);
            foreach (string decorSlotId in room?.decorSlotTemplateIds ?? new List<string>())
            {
                DecorSlotData decorSlot = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
                string[] prefixes = decorSlot.GetDecorTemplateIdSetPrefixes();
                for (int i = 0; i < prefixes.Length; i++)
                {
                    if (prefixes[i] == decorPrefix)
                    {
                        items.Add(new DecorSetItem(decorSlotId, decorSlot.decorTemplateIds[i]));
                    }
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// The set's number among all sets.
        /// </summary>
        public int index;

        /// <summary>
        /// The set that holds the decor, or null.
        /// </summary>
        public static DecorSetData GetDecorSetByDecorId(string decorId)
        {
            return decorSets.Find(set => System.Array.Exists(set.GetDecorSetItems(), item => item.decorId == decorId));
        }

        /// <summary>
        /// The stars the set's most demanding decor needs to unlock, i.e. when the whole set can be built.
        /// </summary>
        public Numeric.SkyNum GetLastDecorStarRequired()
        {
            long stars = 0;
            foreach (DecorSetItem item in GetDecorSetItems())
            {
                stars = System.Math.Max(stars, DecorData.GetDecorById(item.decorId)?.GetDecorUnlockStarsRequired() ?? 0);
            }
            return stars;
        }
    }
}
