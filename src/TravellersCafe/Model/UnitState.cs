namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// What a unit is doing right now (waiting, ordering, using a facility ...); null is plain idle. The unit's
    /// view components react when it changes.
    /// </summary>
    public class UnitState
    {
    }

    /// <summary>
    /// Waiting from startTime until endTime (engine seconds).
    /// </summary>
    public class UnitStateWait : UnitState
    {
        public float startTime;
        public float endTime;

        public UnitStateWait(float startTime, float endTime)
        {
            this.startTime = startTime;
            this.endTime = endTime;
        }
    }
}
