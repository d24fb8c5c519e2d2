namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's state shared by every game scene (garden, house, yard, avatar): stats, perks
    /// and idle stats.
    /// </summary>
    public class BaseGame
    {
        public PlayerStatsManager playerStatsManager = new PlayerStatsManager();
        public IdleStatsManager idleStatsManager = new IdleStatsManager();
    }
}
