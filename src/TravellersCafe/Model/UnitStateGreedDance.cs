namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The greed special guest dancing.
    /// </summary>
    public partial class UnitStateGreedDance : UnitState
    {
        public float cdSecLeft;
        public float originalCD;
    }
}
