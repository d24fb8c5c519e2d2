namespace Miraren.Analytics
{
    /// <summary>
    /// One attribution or analytics SDK behind the analytics sub-manager, with its settings: app id, test and
    /// verbose modes and which kinds of events it sends.
    /// </summary>
    public abstract class SkyMMPProvider
    {
        public bool isEnabled = true;
        public bool isPaused;
        public string appId;
        public bool isTestMode;
        public bool isVerbose;
        public bool isLogEvent = true;
        public bool isLogPurchase = true;
        public bool isLogAdView = true;

        public bool IsEnabled() => isEnabled;

        public string GetMMPAppId() => appId;

        public bool IsTestMode() => isTestMode;

        public bool IsVerbose() => isVerbose;

        public bool IsLogEvent() => isLogEvent;

        public bool IsLogPurchase() => isLogPurchase;

        public bool IsLogAdView() => isLogAdView;

        public void OnApplicationPause(bool isPaused)
        {
            this.isPaused = isPaused;
        }

        public abstract void MMPInit();

        public virtual void OnUpdate()
        {
        }

        public abstract void LogAdImpression(SkyAnalyticsAdImpression impression);

        public void LogMsg(string msg)
        {
            if (isVerbose)
            {
                SkyDebug.Log(msg);
            }
        }
    }
}
