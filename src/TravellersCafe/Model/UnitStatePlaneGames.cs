namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The easter guest's game in progress: the plane game with the easter spawns.
    /// </summary>
    public class UnitStateEasterGame : UnitStatePlaneFoxGame
    {
    }

    /// <summary>
    /// The spooky guest's game in progress: the plane game with the spooky spawns.
    /// </summary>
    public class UnitStateSpookyGame : UnitStatePlaneFoxGame
    {
    }

    /// <summary>
    /// The summer guest's game in progress: the plane game with the summer spawns.
    /// </summary>
    public class UnitStateSummerGame : UnitStatePlaneFoxGame
    {
    }
}
