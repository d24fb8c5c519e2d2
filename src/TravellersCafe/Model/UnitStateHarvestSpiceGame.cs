namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A guest's dig game in progress: the map with its tiles, treasures and digs left.
    /// </summary>
    public class UnitStateHarvestSpiceGame : UnitState
    {
        public HarvestSpiceMap map;
    }

    /// <summary>
    /// The winter guest's dig game: the harvest spice game on the winter event's map.
    /// </summary>
    public class UnitStateWinterGame : UnitStateHarvestSpiceGame
    {
    }

    /// <summary>
    /// The earth guest's dig game: the harvest spice game on the earth event's map.
    /// </summary>
    public class UnitStateEarthGame : UnitStateHarvestSpiceGame
    {
    }
}
