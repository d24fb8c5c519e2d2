namespace Miraren
{
    /// <summary>
    /// One row of a server leaderboard: the player's id and name, the score the server holds, the
    /// score shown (with the AI rivals' progress) and the player's public data.
    /// </summary>
    public class dbLeaderboardEntry<T>
    {
        public string pid;
        public string name;
        public double score;
        public double aiScore;
        public T json;
    }
}
