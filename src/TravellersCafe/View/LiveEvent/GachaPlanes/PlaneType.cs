namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// The kind of a flying item in the plane fox's game (PlaneSpawnData.planeType): 0 the bird that costs points,
    /// 1 and 2 the planes, 3 the big slow drone.
    /// </summary>
    public enum PlaneType : short
    {
        Bird1 = 0,
        Drone1 = 3,
    }
}
