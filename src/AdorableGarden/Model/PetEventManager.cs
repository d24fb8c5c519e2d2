using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The pet event the player is in: the event's pet, its level, XP, evolutions and claimed
    /// level rewards, the pending evolution choices, the trainer guest and the floor crates.
    /// </summary>
    public partial class PetEventManager : EventManagerBase
    {
        /// <summary>
        /// Crates that new floors may drop during one event.
        /// </summary>
        public const int MAX_FLOOR_CRATES = 10;

        public Pet eventPet;
        public int petLvl = 1;
        public int petXp;
        public int petEvolveTimes;
        public int petRewardsClaimed;
        public LootChoice[] petEvoChoices;
        public Dictionary<string, int> petPurchaseCount = new Dictionary<string, int>();
        public SpecialGuestCharges specialGuestManager = new SpecialGuestCharges();
        /// <summary>
        /// The order of crate sizes still to come, one letter a crate, and the last one given.
        /// </summary>
        public string floorCrateRewards;
        public int floorCrateRewardsIndex = -1;
        public int floorCrateCharges = MAX_FLOOR_CRATES;

        public Action<ModelEventPetXpUpdatedData> ModelEventPetXpUpdated;
        public Action<ModelEventPetLvlUpdatedData> ModelEventPetLvlUpdated;

        public override void ResetToNewEvent(string eventId)
        {
            base.ResetToNewEvent(eventId);
            eventPet = null;
            petLvl = 1;
            petXp = 0;
            petEvolveTimes = 0;
            petRewardsClaimed = 0;
            petEvoChoices = null;
            petPurchaseCount.Clear();
            specialGuestManager = new SpecialGuestCharges();
            floorCrateRewards = null;
            floorCrateRewardsIndex = -1;
            floorCrateCharges = MAX_FLOOR_CRATES;
        }

        public int GetPurchaseCount(string offerId)
        {
            return GetCount(petPurchaseCount, offerId);
        }

        public void IncPurchaseCount(string offerId)
        {
            petPurchaseCount[offerId] = GetPurchaseCount(offerId) + 1;
        }

        /// <summary>
        /// Adds pet food (a negative amount spends it); the stock never goes below zero.
        /// </summary>
        public void ModPetFood(int delta)
        {
            int food = resourceManager.Get(SpecType.PetFood).RoundToInt();
            resourceManager.resources[SpecType.PetFood] = new IdleNum(Math.Max(0, food + delta));
        }

        public int GetFloorCrateCharges()
        {
            return floorCrateCharges;
        }

        public int GetMaxCratesToSpawn()
        {
            return MAX_FLOOR_CRATES;
        }

        public void ModFloorCrateCharges(int delta)
        {
            floorCrateCharges = Math.Max(0, Math.Min(MAX_FLOOR_CRATES, floorCrateCharges + delta));
        }
    }
}
