using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The pets unlocked for good and those unlocked until a time (pet id to end unix sec); a timed pet is
    /// unlocked until its time is up.
    /// </summary>
    public class PetManager
    {
        public List<string> pets = new List<string>();
        Dictionary<string, long> limitedTimePets = new Dictionary<string, long>();

        public bool IsPetUnlocked(string petId)
        {
            return pets.Contains(petId) || GetLimitedTimePetEndTime(petId) > ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
        }

        public void UnlockLimitedTimePet(string petId, long unlockedUntil)
        {
            limitedTimePets[petId] = unlockedUntil;
        }

        public long GetLimitedTimePetEndTime(string petId)
        {
            limitedTimePets.TryGetValue(petId, out long endAt);
            return endAt;
        }
    }
}
