using Miraren.Util;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Which item series a merge event's orders ask for once the player has a generator of
    /// reqSeries, each with its weight.
    /// </summary>
    public class MergeOrderDef
    {
        public string reqSeries;
        public StringIntPair[] seriesWeight;

        public MergeOrderDef(string reqSeries, StringIntPair[] seriesWeight)
        {
            this.reqSeries = reqSeries;
            this.seriesWeight = seriesWeight;
        }
    }
}
