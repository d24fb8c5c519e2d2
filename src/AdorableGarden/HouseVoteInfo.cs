namespace Miraren.AdorableGarden
{
    /// <summary>
    /// The server's reply to a vote start: the houses offered for voting.
    /// </summary>
    public class HouseVoteInfo
    {
        public ChallengeHouseVoteOption[] options;
    }
}
