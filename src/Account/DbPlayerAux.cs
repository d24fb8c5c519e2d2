using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Model;

namespace Miraren.Account
{
    /// <summary>
    /// The player's record kept beside the save on the server.
    /// </summary>
    public class DbPlayerAux
    {
        public PlayerAuxData playerAuxData = new PlayerAuxData();
    }

    /// <summary>
    /// Server-kept event state: challenge house entries (the last is the current challenge), the
    /// houses offered for voting and the race.
    /// </summary>
    public class PlayerAuxData
    {
        public ChallengeHouseManager[] challengeHouseManagers;
        public ChallengeHouseVoteOption[] options;
        public RaceAuxManager raceAuxManager;
    }
}
