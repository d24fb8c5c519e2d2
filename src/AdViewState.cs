namespace Miraren
{
    /// <summary>
    /// How an ad view ended. The code names results in three styles; the names of one result share its value.
    /// </summary>
    public enum AdViewState
    {
        WatchAdsSuccess,
        SUCCESS = WatchAdsSuccess,
        Successful = WatchAdsSuccess,
        Success = WatchAdsSuccess,
        Complete = WatchAdsSuccess,
        Completed = WatchAdsSuccess,
        COMPLETED = WatchAdsSuccess,
        Finish = WatchAdsSuccess,
        Finished = WatchAdsSuccess,
        Rewarded = WatchAdsSuccess,
        SdkRewarded = WatchAdsSuccess,
        ShowSucceeded = WatchAdsSuccess,
        WatchAdsFailed,
        FAILED = WatchAdsFailed,
        Failed = WatchAdsFailed,
        ERROR,
        ALREADY_SHOWING,
        Uninitialized,
        Skipped,
        DISPLAYED = WatchAdsSuccess,
    }
}
