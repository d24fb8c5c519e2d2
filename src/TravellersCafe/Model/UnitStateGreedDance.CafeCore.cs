using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    public partial class UnitStateGreedDance
    {
        /// <summary>
        /// When (Time.time) each table last paid a tip during the dance, by placement point id.
        /// </summary>
        public Dictionary<string, float> lastTipAt = new Dictionary<string, float>();
    }
}
