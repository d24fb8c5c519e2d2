using System.Linq;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The race leaderboard the server last sent for the player's race (liveEventId), with the
    /// scores shown predicted on the client from the points not yet sent.
    /// </summary>
    public class AuxRaceManager
    {
        public string liveEventId;
        public bool isReady;
        public dbLeaderboardEntry<Avatar>[] leaderboardEntries;

        public dbLeaderboardEntry<Avatar> GetLeaderboardEntry(string pid)
        {
            return leaderboardEntries?.FirstOrDefault(entry => entry.pid == pid);
        }

        public void ClientPredictLeaderboardScores(string pid, int racePtsDelta)
        {
            leaderboardEntries = ClientPredictLeaderboardScores(pid, racePtsDelta, liveEventId, leaderboardEntries);
        }

        /// <summary>
        /// Shows each entry at its server score, the player's raised by the unsent points, and
        /// orders the entries in place by the shown score, highest first.
        /// </summary>
        public static dbLeaderboardEntry<Avatar>[] ClientPredictLeaderboardScores(string pid, int racePtsDelta, string eventId, dbLeaderboardEntry<Avatar>[] entries)
        {
            if (entries == null)
            {
                return null;
            }
            foreach (dbLeaderboardEntry<Avatar> entry in entries)
            {
                entry.aiScore = entry.pid == pid ? entry.score + racePtsDelta : entry.score;
            }
            entries.OrderByDescending(entry => entry.aiScore).ToArray().CopyTo(entries, 0);
            return entries;
        }
    }

    /// <summary>
    /// The name the race AI and the server payload use for AuxRaceManager.
    /// </summary>
    public class RaceAuxManager : AuxRaceManager
    {
    }
}
