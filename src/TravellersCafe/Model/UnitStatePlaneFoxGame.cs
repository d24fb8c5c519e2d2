using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The plane fox's catching game: how long it lasts and when and where each plane comes.
    /// </summary>
    public class UnitStatePlaneFoxGame : UnitState
    {
        public int totalGameSec;
        public List<PlaneSpawnData> planeSpawnData;
    }
}
