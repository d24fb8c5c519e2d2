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
    /// Waiting from startAt until endAt (engine seconds).
    /// </summary>
    public class UnitStateWait : UnitState
    {
        public float startAt;
        public float endAt;

        public UnitStateWait(float startAt, float endAt)
        {
            this.startAt = startAt;
            this.endAt = endAt;
        }
    }
}
