using Miraren.Analytics;

namespace Miraren
{
    /// <summary>
    /// The cafe's story analytics: a story told and finished, logged by the providers that log stories.
    /// </summary>
    public partial class SkyAnalytics
    {

    }
}
