using System.Collections.Generic;
using Miraren.AdorableGarden.Template;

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
        /// <summary>
        /// Owned decor counts by decor type, then by decor template id.
        /// </summary>
        public Dictionary<HouseDecorType, Dictionary<string, int>> houseDecorOwnedCount = new Dictionary<HouseDecorType, Dictionary<string, int>>();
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
        /// <summary>
        /// Ads watched so far toward unlocking each decor template.
        /// </summary>
        public Dictionary<string, int> unlockDecorWatchAdCount = new Dictionary<string, int>();
        /// <summary>
        /// The challenge event and challenge the challenge house was built for; null when none is open.
        /// </summary>
        public string challengeEventId;
        public string challengeHouseDefId;
        /// <summary>
        /// The challenge whose "new" label the player has seen.
        /// </summary>
        public string newLabelSeenChallengeHouseDefId;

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
            Dictionary<string, int> counts;
            return houseDecorOwnedCount.TryGetValue(GetDecorType(houseDecorTemplateId), out counts) ? GetCount(counts, houseDecorTemplateId) : 0;
        }

        public void ModifyDecorOwnedCount(string houseDecorTemplateId, int delta)
        {
            HouseDecorType decorType = GetDecorType(houseDecorTemplateId);
            Dictionary<string, int> counts;
            if (!houseDecorOwnedCount.TryGetValue(decorType, out counts))
            {
                houseDecorOwnedCount.Add(decorType, counts = new Dictionary<string, int>());
            }
            Modify(counts, houseDecorTemplateId, delta);
        }

        public int GetHouseDecorUsedCount(string houseDecorTemplateId, bool isTemporary = false)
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

        public bool IsHouseDecorSeenBefore(string houseDecorTemplateId)
        {
            return !unseenHouseDecorIds.Contains(houseDecorTemplateId);
        }

        /// <summary>
        /// The owned decor of one decor type, by template id, with their owned counts.
        /// </summary>
        public Dictionary<string, int> GetHouseDecorOwnedByType(HouseDecorType decorType)
        {
            Dictionary<string, int> owned = new Dictionary<string, int>();
            Dictionary<string, int> counts;
            if (houseDecorOwnedCount.TryGetValue(decorType, out counts))
            {
                foreach (var pair in counts)
                {
                    if (pair.Value > 0)
                    {
                        owned.Add(pair.Key, pair.Value);
                    }
                }
            }
            return owned;
        }

        public int GetUnlockDecorWatchAdCount(string houseDecorTemplateId)
        {
            return GetCount(unlockDecorWatchAdCount, houseDecorTemplateId);
        }

        public void ModifyUnlockDecorWatchAdCount(string houseDecorTemplateId, int delta)
        {
            Modify(unlockDecorWatchAdCount, houseDecorTemplateId, delta);
        }

        /// <summary>
        /// Counts one more completion of the house template.
        /// </summary>
        public void AddCompletedHouseId(string houseTemplateId)
        {
            Modify(completedHouseCount, houseTemplateId, 1);
        }

        /// <summary>
        /// Finds the house of a category in which a unit of the template is placed.
        /// </summary>
        public bool FindHouseByUnitTemplateId(string unitTemplateId, HouseCategory category, out HouseType houseType)
        {
            List<House> houses = GetHousesByCategory(category);
            if (houses != null)
            {
                foreach (House house in houses)
                {
                    if (house.GetHouseUnitByTemplateId(unitTemplateId) != null)
                    {
                        houseType = house.houseType;
                        return true;
                    }
                }
            }
            houseType = default(HouseType);
            return false;
        }

        /// <summary>
        /// Empties every house of a category: the houses, their pets and (for the temporary houses
        /// of a challenge) the decor they used are dropped.
        /// </summary>
        public void ResetHouseByType(HouseCategory category)
        {
            houseV2.Remove(category);
            petUsedCount.Remove(category);
            if (category == HouseCategory.Challenge)
            {
                eventHouseDecorUsedCount.Clear();
            }
        }

        /// <summary>
        /// The decor type owned counts are kept under; None for an unknown template.
        /// </summary>
        private static HouseDecorType GetDecorType(string houseDecorTemplateId)
        {
            HouseDecorTemplate template = HouseDecorTemplate.GetById(houseDecorTemplateId);
            return template != null ? template.decorType : HouseDecorType.None;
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
