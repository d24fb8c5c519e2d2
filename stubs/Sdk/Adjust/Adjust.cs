// Stand-in for the Adjust attribution SDK (AdjustSdk): keeps what it is sent in static lists a test can read; no network.
using System.Collections.Generic;

namespace AdjustSdk
{
    /// <summary>
    /// Everything lives in static fields that no call here clears, so tracked items, global
    /// parameters and used deduplication IDs carry over between tests in one process. Only the
    /// Adjust class checks IsEnabled; the event and ad-revenue objects just hold what is set on
    /// them until they are tracked.
    /// </summary>
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public enum AdjustLogLevel
    {
        Verbose,
        Info,
        Suppress
    }

    public class AdjustConfig
    {
        public string AppToken;
        public AdjustLogLevel? LogLevel;
        public AdjustEnvironment Environment;
        public bool AllowSuppressLogLevel;
        public string FbAppId { get; set; }
        public string ExternalDeviceId { get; set; }

        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            AppToken = appToken;
            Environment = environment;
            AllowSuppressLogLevel = allowSuppressLogLevel;
        }
    }

    public class AdjustEvent
    {
        public readonly string EventToken;
        public readonly Dictionary<string, string> CallbackParameters = new Dictionary<string, string>();
        public readonly Dictionary<string, string> PartnerParameters = new Dictionary<string, string>();
        public double? Revenue;
        public string Currency;
        public string ProductId { get; set; }
        public string DeduplicationId { get; set; }

        public AdjustEvent(string eventToken)
        {
            EventToken = eventToken;
        }

        public void AddCallbackParameter(string key, string value) => CallbackParameters[key] = value;

        public void AddPartnerParameter(string key, string value) => PartnerParameters[key] = value;

        public void SetRevenue(double amount, string currency)
        {
            Revenue = amount;
            Currency = currency;
        }
    }

    public class AdjustAdRevenue
    {
        public readonly string Source;
        public readonly Dictionary<string, string> CallbackParameters = new Dictionary<string, string>();
        public double? Revenue;
        public string Currency;
        public string AdRevenueNetwork { get; set; }
        public string AdRevenuePlacement { get; set; }
        public string AdRevenueUnit { get; set; }

        public AdjustAdRevenue(string source)
        {
            Source = source;
        }

        public void SetRevenue(double amount, string currency)
        {
            Revenue = amount;
            Currency = currency;
        }

        public void AddCallbackParameter(string key, string value) => CallbackParameters[key] = value;
    }

    public class AdjustDeeplink
    {
        public readonly string Deeplink;

        public AdjustDeeplink(string deeplink)
        {
            Deeplink = deeplink;
        }
    }

    /// <summary>
    /// A disabled SDK drops what it is sent, and an event whose DeduplicationId was already sent is dropped.
    /// Global callback parameters are copied onto each event as it is tracked.
    /// </summary>
    public static class Adjust
    {
        public static AdjustConfig Config;
        public static bool IsEnabled = true;
        public static readonly Dictionary<string, string> GlobalCallbackParameters = new Dictionary<string, string>();
        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();
        public static readonly List<AdjustAdRevenue> TrackedAdRevenues = new List<AdjustAdRevenue>();
        public static readonly List<AdjustDeeplink> ProcessedDeeplinks = new List<AdjustDeeplink>();
        static readonly HashSet<string> deduplicationIds = new HashSet<string>();

        public static void InitSdk(AdjustConfig config) => Config = config;

        public static void Enable() => IsEnabled = true;

        public static void Disable() => IsEnabled = false;

        public static void AddGlobalCallbackParameter(string key, string value) => GlobalCallbackParameters[key] = value;

        public static void TrackEvent(AdjustEvent adjustEvent)
        {
            if (!IsEnabled) return;
            if (!string.IsNullOrEmpty(adjustEvent.DeduplicationId) && !deduplicationIds.Add(adjustEvent.DeduplicationId)) return;
            foreach (var kv in GlobalCallbackParameters)
                adjustEvent.CallbackParameters.TryAdd(kv.Key, kv.Value);
            TrackedEvents.Add(adjustEvent);
        }

        public static void TrackAdRevenue(AdjustAdRevenue adRevenue)
        {
            if (IsEnabled) TrackedAdRevenues.Add(adRevenue);
        }

        public static void ProcessDeeplink(AdjustDeeplink deeplink)
        {
            if (IsEnabled) ProcessedDeeplinks.Add(deeplink);
        }
    }
}
