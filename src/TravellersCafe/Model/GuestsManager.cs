using System.Collections.Generic;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The guests known to the cafe, by guest index: unlocked ones, ones served once and ready to unlock,
    /// limited-time guests (template id to end unix sec), special guests met (kept out of the plain guests' pick)
    /// and when each guest was last picked.
    /// </summary>
    public partial class GuestsManager
    {
        public HashSet<int> unlockedGuests = new HashSet<int>();
        public HashSet<int> readyToUnlockGuests = new HashSet<int>();
        public HashSet<int> unlockedLimitedTimeGuests = new HashSet<int>();
        public HashSet<int> unlockedLiveEventLimitedTimeGuests = new HashSet<int>();
        public HashSet<int> unlockedSpecialGuests = new HashSet<int>();
        public Dictionary<string, long> availableLimitedTimeGuests = new Dictionary<string, long>();
        public Dictionary<string, long> availableLiveEventLimitedTimeGuests = new Dictionary<string, long>();
        public Dictionary<int, int> guestLastPicked = new Dictionary<int, int>();
        public int numGuestsSummoned;
        public int numToNextNewGuest;

        public bool IsUnlocked(int guestIndex)
        {
            return unlockedGuests.Contains(guestIndex) || unlockedLimitedTimeGuests.Contains(guestIndex) || unlockedLiveEventLimitedTimeGuests.Contains(guestIndex) || unlockedSpecialGuests.Contains(guestIndex);
        }

        /// <summary>
        /// Unlocks the guest of the template: a limited-time or special guest goes to its own list.
        /// </summary>
        public void UnlockGuest(string guestTemplateId)
        {
            UnitData data = UnitData.GetUnitById(guestTemplateId);
            if (data == null)
            {
                return;
            }
            readyToUnlockGuests.Remove(data.guestIndex);
            if (availableLiveEventLimitedTimeGuests.ContainsKey(guestTemplateId))
            {
                unlockedLiveEventLimitedTimeGuests.Add(data.guestIndex);
            }
            else if (availableLimitedTimeGuests.ContainsKey(guestTemplateId))
            {
                unlockedLimitedTimeGuests.Add(data.guestIndex);
            }
            else if (data is SpecialUnitData)
            {
                unlockedSpecialGuests.Add(data.guestIndex);
            }
            else
            {
                unlockedGuests.Add(data.guestIndex);
            }
        }

        public void ResetReadyToUnlockGuests()
        {
            readyToUnlockGuests.Clear();
        }

        public void AddReadyToUnlockGuest(int guestIndex)
        {
            readyToUnlockGuests.Add(guestIndex);
        }

        public long GetLimitedTimeGuestEndTime(string guestTemplateId)
        {
            if (availableLiveEventLimitedTimeGuests.TryGetValue(guestTemplateId, out long endAt) || availableLimitedTimeGuests.TryGetValue(guestTemplateId, out endAt))
            {
                return endAt;
            }
            return 0;
        }
    }
}
