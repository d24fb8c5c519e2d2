namespace Miraren
{
    /// <summary>
    /// Keys of the garden's player stats.
    /// </summary>
    public enum PlayerStat
    {
        AdWatches,
        LifetimeCombinedRev,
        LifetimeRVRev,
        LifetimeIAPRev,
        LifetimeFirstDayRev,
        FirstRVEcpm,
        MainChapter,
        SubChapter,
        HeartLvl,
        NumGardenClicks,
        NumGardensDestroyedByShark,
        ActivePlayTimeSecInMemory,
        FirstRVeCPM,
        TotalRewardedAdViews,
        AttemptBoostViaAd,
        MayDay2025_FoundItemsCount,
        MayDay2025_InventoryItemsCount,
        ZenLevel,
        DecorOwned,
        HeartCollected,
        MainStoryProgress,
        YardPrestigeCount,
        ChapterCleared,
        SERVER_TIME_ADJUSTED_NOW,
        HEART_LVL = HeartLvl,
        MAIN_CHAP = MainChapter,
        ChapterNum = MainChapter,
        ChapterIndex = MainChapter,
        CurrentChapter = MainChapter,
        SUB_CHAP = SubChapter,
        SubchapterNum = SubChapter,
        NetRevenue_IAP = LifetimeIAPRev,
        NetRevenue_RV = LifetimeRVRev,
    }
}
