namespace Miraren
{
    /// <summary>
    /// The client's build settings: an A/B mode override (0 for none) and whether Firebase analytics runs.
    /// </summary>
    public partial class ClientConfig
    {
        public static ClientConfig config = new ClientConfig();

        public int abTestOverride;
        public bool isFireBaseAnalyticsEnabled = true;

        public bool IsFireBaseAnalyticsEnabled()
        {
            return isFireBaseAnalyticsEnabled;
        }
    }
}
