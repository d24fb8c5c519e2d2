using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class ModelEventResourceUpdatedData
    {
        public IdleNum oldValue => prevValue;
        /// <summary>
        /// The change as it was asked for.
        /// </summary>
        public IdleNum originalDelta => delta;
        public AnalyticsSource analyticsSrc => src;
    }
}
