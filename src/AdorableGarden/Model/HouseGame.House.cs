using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Houses coming and going (requests, challenges, festival and shop houses) and catalog
    /// unlocks, with the events the views follow them by.
    /// </summary>
    public partial class HouseGame
    {
        public Action<ModelEventHouseChangedData> ModelEventHouseChanged;
        public Action<ModelEventHouseDecorCatalogUnlockedData> ModelEventHouseDecorCatalogUnlocked;

        /// <summary>
        /// Puts the house in the place of the type (replacing the one there); null takes the
        /// house of the type away.
        /// </summary>
        public void SetHouse(HouseType houseType, House house)
        {
            if (!houseManager.houseV2.TryGetValue(houseType.category, out List<House> houses) || houses == null)
            {
                houses = new List<House>();
                houseManager.houseV2[houseType.category] = houses;
            }
            houses.RemoveAll(old => old != null && old.houseType == houseType);
            if (house != null)
            {
                houses.Add(house);
            }
            ModelEventHouseChanged?.Invoke(EventDataPool.instance.GetModelEventHouseChangedData(houseType));
        }
    }
}
