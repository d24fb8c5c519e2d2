using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.Analytics;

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

        public Action<ModelEventAuxChallengeVoteSubmittedData> ModelEventAuxChallengeVoteSubmitted;
        public Action<ModelEventHouseUnitFlippedData> ModelEventHouseUnitFlipped;
        public Action<ModelEventHouseDecorFlippedData> ModelEventHouseDecorFlipped;
        public Action<ModelEventHouseDecorSeenUpdatedData> ModelEventHouseDecorSeenUpdated;
        public Action<ModelEventHouseOptionsChangedData> ModelEventHouseOptionsChanged;

        public override bool IsHaveEnough(LootChest chest) => HouseGameExt.IsHaveEnough(this, chest);
        public override void ConsumeCost(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null) => HouseGameExt.ConsumeCost(this, chest, src, secondaryContext);
        public override void GrantLoot(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null) => HouseGameExt.GrantLoot(this, chest, src, secondaryContext);

        public House CreateTempHouse() => DailyDecorShopHouseAISubControllerExt.CreateTempHouse(this);
        public void ClearTempHouse() => DailyDecorShopHouseAISubControllerExt.ClearTempHouse(this);

        public bool GetHouseDecorSeen(string houseDecorTemplateId)
        {
            return houseManager.IsHouseDecorSeenBefore(houseDecorTemplateId);
        }

        /// <summary>
        /// Offers the house templates as the next request (null: none offered).
        /// </summary>
        public void SetHouseOptions(string[] houseOptions)
        {
            string[] oldHouseOptions = houseManager.houseOptions;
            houseManager.houseOptions = houseOptions;
            ModelEventHouseOptionsChanged?.Invoke(EventDataPool.instance.GetModelEventHouseOptionsChangedData(oldHouseOptions, houseOptions));
        }

        /// <summary>
        /// Flips a placed decor, in whichever house holds it.
        /// </summary>
        public void FlipHouseDecorInstance(long decorInstanceId)
        {
            foreach (House house in houseManager.GetAllHouses())
            {
                if (house.GetHouseDecor(decorInstanceId) != null)
                {
                    house.FlipHouseDecorInstance(decorInstanceId);
                    ModelEventHouseDecorFlipped?.Invoke(EventDataPool.instance.GetModelEventHouseDecorFlippedData(house.houseType, decorInstanceId));
                    return;
                }
            }
            SkyDebug.LogWarning("[HouseGame].FlipHouseDecorInstance decor not found: " + decorInstanceId);
        }

        public Action<HouseModelEventUnitEnteredData> HouseModelEventUnitEntered;
        public Action<HouseModelEventUnitExitedData> HouseModelEventUnitExited;

        /// <summary>
        /// A unit of the house (already in its units manager) appears where the placement puts it.
        /// </summary>
        public void UnitEnterRoom(int updateFrame, Unit unit, House house, PlacementSettings placementSettings)
        {
            unit.pos = placementSettings.roomPos;
            unit.SetOrientation(placementSettings.isFaceRight);
            HouseModelEventUnitEntered?.Invoke(EventDataPool.instance.GetHouseModelEventUnitEnteredData(house.houseType, unit, placementSettings));
        }

        /// <summary>
        /// A unit leaves its house (and the house's units manager); houseUnitInstanceId is the
        /// house's record of it.
        /// </summary>
        public void UnitExitRoom(Unit unit, HouseType houseType, long houseUnitInstanceId)
        {
            House house = houseManager.GetHouse(houseType);
            if (house != null && unit != null)
            {
                house.unitsManager.Remove(unit.instanceId);
            }
            HouseModelEventUnitExited?.Invoke(EventDataPool.instance.GetHouseModelEventUnitExitedData(houseType, unit, houseUnitInstanceId));
        }
    }
}
