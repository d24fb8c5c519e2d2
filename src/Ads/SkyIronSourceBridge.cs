namespace Miraren.Ads
{
    /// <summary>
    /// The program's link to the ironSource SDK; the stand-in SDK finishes initializing as soon as it is asked.
    /// </summary>
    public class SkyIronSourceBridge
    {
        public enum SkyIronSourceInitState
        {
            NONE,
            INITIALIZED
        }

        public static SkyIronSourceBridge instance;

        public SkyIronSourceInitState initState;

        public static void Init()
        {
            instance ??= new SkyIronSourceBridge();
            instance.initState = SkyIronSourceInitState.INITIALIZED;
        }
    }
}
