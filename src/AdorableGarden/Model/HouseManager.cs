using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's houses by category, the decor inventory (owned, placed, unseen), pets placed
    /// per category, the house requests on offer and the completed request count per template.
    /// </summary>
    public class HouseManager
    {
        public Dictionary<HouseCategory, List<House>> houseV2 = new Dictionary<HouseCategory, List<House>>();
        public Dictionary<string, int> completedHouseCount = new Dictionary<string, int>();
        /// <summary>
        /// The house templates offered as the next request; null until generated.
        /// </summary>
        public string[] houseOptions;
        public HashSet<string> unseenHouseDecorIds = new HashSet<string>();
        public Dictionary<string, int> houseDecorOwnedCount = new Dictionary<string, int>();
        public Dictionary<string, int> houseDecorUsedCount = new Dictionary<string, int>();
        /// <summary>
        /// Decor placed in challenge houses, counted apart from the permanent placements.
        /// </summary>
        public Dictionary<string, int> eventHouseDecorUsedCount = new Dictionary<string, int>();
        public Dictionary<HouseCategory, Dictionary<string, int>> petUsedCount = new Dictionary<HouseCategory, Dictionary<string, int>>();
        /// <summary>
        /// The last house decor instance id issued; ids are unique across houses.
        /// </summary>
        public long instanceId;

        public House GetHouse(HouseType houseType)
        {
            List<House> houses;
            if (houseV2.TryGetValue(houseType.category, out houses))
            {
                return houses.Find(house => house.houseType == houseType);
            }
            return null;
        }

        public List<House> GetHousesByCategory(HouseCategory category)
        {
            List<House> houses;
            return houseV2.TryGetValue(category, out houses) ? houses : null;
        }

        public List<House> GetAllHouses()
        {
            List<House> all = new List<House>();
            foreach (List<House> houses in houseV2.Values)
            {
                all.AddRange(houses);
            }
            return all;
        }

        public int GetHouseDecorOwnedCount(string houseDecorTemplateId)
        {
            return GetCount(houseDecorOwnedCount, houseDecorTemplateId);
        }

        public void ModifyDecorOwnedCount(string houseDecorTemplateId, int delta)
        {
            Modify(houseDecorOwnedCount, houseDecorTemplateId, delta);
        }

        public int GetHouseDecorUsedCount(string houseDecorTemplateId, bool isTemporary)
        {
            return GetCount(isTemporary ? eventHouseDecorUsedCount : houseDecorUsedCount, houseDecorTemplateId);
        }

        public void ModifyDecorUsedCount(string houseDecorTemplateId, int delta, bool isTemporary)
        {
            Modify(isTemporary ? eventHouseDecorUsedCount : houseDecorUsedCount, houseDecorTemplateId, delta);
        }

        public int GetPetUsedCount(string petTemplateId, HouseCategory category)
        {
            Dictionary<string, int> counts;
            return petUsedCount.TryGetValue(category, out counts) ? GetCount(counts, petTemplateId) : 0;
        }

        public void ModifyPetUsedCount(string petTemplateId, int delta, HouseCategory category)
        {
            Dictionary<string, int> counts;
            if (!petUsedCount.TryGetValue(category, out counts))
            {
                petUsedCount.Add(category, counts = new Dictionary<string, int>());
            }
            Modify(counts, petTemplateId, delta);
        }

        private static int GetCount(Dictionary<string, int> counts, string id)
        {
            int count;
            return counts.TryGetValue(id, out count) ? count : 0;
        }

        /// <summary>
        /// Counts never go below zero.
        /// </summary>
        private static void Modify(Dictionary<string, int> counts, string id, int delta)
        {
            int count = GetCount(counts, id) + delta;
            counts[id] = count < 0 ? 0 : count;
        }
    }
}
