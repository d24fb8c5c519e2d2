using HotfixLoader;
using Miraren;
using Miraren.View;
using UnityEngine;

// In the global namespace, where the garden files name it: global::MetaManager.
/// <summary>
/// The scene's root component: it creates the sub-managers (as its own components) and the view root,
/// and on start loads the logic layer, then hands itself to MetaManagerExt.
/// </summary>
public partial class MetaManager : MonoBehaviour
{
    public static MetaManager instance { get; private set; }

    public static MetaView MetaView { get { return instance != null ? instance.view : null; } }

    public MetaView view { get; private set; }

    public static bool isRestarting;

    public string deepLink;

    public SkySceneManager skySceneManager { get; private set; }

    /// <summary>
    /// Why the please-wait screen is up; it shows while any reason remains.
    /// </summary>
    public readonly System.Collections.Generic.HashSet<string> pleaseWaitReasons = new System.Collections.Generic.HashSet<string>();

    public void HidePleaseWaitCanvas(string reason)
    {
        pleaseWaitReasons.Remove(reason);
    }

    public T GetSubManager<T>()
    {
        return GetComponent<T>();
    }

    void Awake()
    {
        instance = this;
        GameObject viewObject = new GameObject("MetaView");
        viewObject.transform.SetParent(transform, false);
        view = viewObject.AddComponent<MetaView>();
        skySceneManager = gameObject.AddComponent<SkySceneManager>();
        gameObject.AddComponent<Miraren.Account.PlayerDataSubManager>();
        gameObject.AddComponent<Miraren.Account.PlayerAuxSubManager>();
        gameObject.AddComponent<Miraren.Ads.SkyOfferwallSubManager>();
        gameObject.AddComponent<SkyAnalyticsSubManager>();
        gameObject.AddComponent<SkyAnalytics>();
        gameObject.AddComponent<Miraren.Analytics.SkyFirebaseAnalyticsSubManager>();
        gameObject.AddComponent<Miraren.Networking.Downloader.SkyFileDownloaderSubManager>();
        gameObject.AddComponent<Miraren.AssetBundle.SkyAssetBundleDownloadSubManager>();
        gameObject.AddComponent<Miraren.AssetBundle.SkyAssetBundle>();
        gameObject.AddComponent<Miraren.BundleVersion.BundleVersionSubManager>();
        gameObject.AddComponent<Miraren.MetaPopup.MetaPopupRateUsBase>();
        gameObject.AddComponent<SkyFPSSubManager>();
        gameObject.AddComponent<Miraren.Ads.SkyAdsSubManager>();
        gameObject.AddComponent<Miraren.SocialShareSubManager>();
        gameObject.AddComponent<Miraren.ServerTimeSubManager>();
        gameObject.AddComponent<SkyNotificationsSubManager>();
        new GameObject("AudioSubView", typeof(Miraren.Audio.AudioSubView)).transform.SetParent(viewObject.transform, false);
        new GameObject("OverlaySubView", typeof(OverlaySubView), typeof(Miraren.UI.OverlayTapToClose), typeof(Canvas)).transform.SetParent(viewObject.transform, false);
        new GameObject("PopupDialogSubView", typeof(PopupDialogSubView)).transform.SetParent(viewObject.transform, false);
        new GameObject("SystemTextSubView", typeof(SystemTextSubView)).transform.SetParent(viewObject.transform, false);
    }

    /// <summary>
    /// Restarts the game from nothing: this root goes with everything on and under it, and a new root starts.
    /// </summary>
    public void ForceReloadGame()
    {
        isRestarting = true;
        Destroy(gameObject);
        new GameObject(name).AddComponent<MetaManager>();
    }

    void Start()
    {
        isRestarting = false;
        LogicProjectLoader.Load();
        MetaManagerExt.OnHotfixLoaderInitialized(this);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
