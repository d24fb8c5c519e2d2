namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// One flyer of the Plane Fox game: its kind (0 a bomb, 1 a plane, 2 a fast plane, 3 a zeppelin), the points a
    /// hit gives (negative for a bomb), its speed, when it appears (seconds into the game) and the taps it takes.
    /// </summary>
    public class PlaneSpawnData
    {
        public short planeType;
        public int points;
        public float speed;
        public float spawnSec;
        public short hp;

        public PlaneSpawnData(short planeType, int points, float speed, float spawnSec, short hp)
        {
            this.planeType = planeType;
            this.points = points;
            this.speed = speed;
            this.spawnSec = spawnSec;
            this.hp = hp;
        }
    }
}
