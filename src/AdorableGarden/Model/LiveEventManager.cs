using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The race live event the player is in: race points earned and not yet confirmed by the
    /// leaderboard server are kept in raceJournal, one entry per gain.
    /// </summary>
    public class LiveEventManager
    {
        public string eventId;
        public bool wasEventOpened;
        public int lastSeenRaceRank = -1;
        public List<RacePointEntry> raceJournal = new List<RacePointEntry>();
        private ulong lastEntryUid;

        public void ResetToNewEvent(string eventId)
        {
            this.eventId = eventId;
            wasEventOpened = false;
            lastSeenRaceRank = -1;
            raceJournal.Clear();
        }

        public void AddNewRaceEntry(int pts, int mainChap, int subChap, int floorIndex, int floorLvl)
        {
            raceJournal.Add(new RacePointEntry { uid = ++lastEntryUid, pts = pts, mainChap = mainChap, subChap = subChap, floorIndex = floorIndex, floorLvl = floorLvl });
        }

        /// <summary>
        /// Drops the entries the server has counted.
        /// </summary>
        public void RemoveJournalEntries(ulong[] uids)
        {
            raceJournal.RemoveAll(entry => uids.Contains(entry.uid));
        }

        /// <summary>
        /// The race points not yet counted by the server.
        /// </summary>
        public int GetRacePtsDelta()
        {
            return raceJournal.Sum(entry => entry.pts);
        }
    }

    /// <summary>
    /// One race point gain and where in the garden it was earned.
    /// </summary>
    public class RacePointEntry
    {
        public ulong uid;
        public int pts;
        public int mainChap;
        public int subChap;
        public int floorIndex;
        public int floorLvl;
    }
}
