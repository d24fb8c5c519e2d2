using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The Pride guest performing: cdSecLeft counts down from originalCD, and lastDropAt keeps, per table
    /// placement point, when a pickup there last burst into tokens (engine seconds).
    /// </summary>
    public class UnitStatePridePerform : UnitState
    {
        public float cdSecLeft;
        public float originalCD;
        public Dictionary<string, float> lastDropAt;
    }
}
