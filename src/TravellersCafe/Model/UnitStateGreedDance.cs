namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The greed special guest dancing.
    /// </summary>
    public class UnitStateGreedDance : UnitState
    {
        public float cdSecLeft;
        public float originalCD;
    }
}
