// Stand-in for the Singular attribution SDK (SingularSDK, SingularAdData): keeps what it is sent in static lists a test can read; no network.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each static call appends to process-wide lists that nothing here clears, and none checks
/// IsInitialized, so sends made before initialization are kept too. The component only sets
/// Instance on Awake and, when InitializeOnAwake is set, flips IsInitialized; its key and option
/// fields are never read.
/// </summary>
public class SingularSDK : MonoBehaviour
{
    public record SentEvent(string Name, Dictionary<string, object> Args);
    public record SentRevenue(string EventName, string Currency, double Amount, string ProductSku, string ProductName, string ProductCategory, int ProductQuantity, double ProductPrice);

    public static SingularSDK Instance;
    public static bool IsInitialized;
    public static string CustomUserId;
    public static readonly Dictionary<string, string> GlobalProperties = new Dictionary<string, string>();
    public static readonly List<SentEvent> Events = new List<SentEvent>();
    public static readonly List<SingularAdData> AdRevenues = new List<SingularAdData>();
    public static readonly List<SentRevenue> Revenues = new List<SentRevenue>();

    public string SingularAPIKey;
    public string SingularAPISecret;
    public bool InitializeOnAwake;
    public bool enableLogging;
    public int logLevel;
    public bool autoIAPComplete;
    public string facebookAppId;
    public bool SKANEnabled;
    public bool manualSKANConversionManagement;
    public int waitForTrackingAuthorizationWithTimeoutInterval;

    void Awake()
    {
        Instance = this;
        if (InitializeOnAwake) InitializeSingularSDK();
    }

    public static void InitializeSingularSDK() => IsInitialized = true;

    public static void SetCustomUserId(string customUserId) => CustomUserId = customUserId;

    /// <summary>An existing property is replaced only when overrideExisting is set.</summary>
    public static void SetGlobalProperty(string key, string value, bool overrideExisting)
    {
        if (overrideExisting || !GlobalProperties.ContainsKey(key)) GlobalProperties[key] = value;
    }

    /// <summary>args alternate key and value: "numStars", 10, "level", "5".</summary>
    public static void Event(string name, params object[] args)
    {
        var dict = new Dictionary<string, object>();
        for (int i = 0; i + 1 < args.Length; i += 2)
            dict[args[i].ToString()] = args[i + 1];
        Events.Add(new SentEvent(name, dict));
    }

    public static void AdRevenue(SingularAdData data) => AdRevenues.Add(data);

    public static void CustomRevenue(string eventName, string currency, double amount, string productSku, string productName, string productCategory, int productQuantity, double productPrice)
    {
        Revenues.Add(new SentRevenue(eventName, currency, amount, productSku, productName, productCategory, productQuantity, productPrice));
    }
}

public class SingularAdData
{
    public readonly string AdPlatform;
    public readonly string Currency;
    public readonly double Revenue;
    public string NetworkName;
    public string AdPlacementName;
    public string AdType;

    public SingularAdData(string adPlatform, string currency, double revenue)
    {
        AdPlatform = adPlatform;
        Currency = currency;
        Revenue = revenue;
    }

    public SingularAdData WithNetworkName(string networkName)
    {
        NetworkName = networkName;
        return this;
    }

    public SingularAdData WithAdPlacmentName(string adPlacementName)
    {
        AdPlacementName = adPlacementName;
        return this;
    }

    public SingularAdData WithAdType(string adType)
    {
        AdType = adType;
        return this;
    }
}
