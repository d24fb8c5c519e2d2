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
        HEART_LVL = HeartLvl,
        DecorOwned,
        HeartCollected,
        MainStoryProgress,
        YardPrestigeCount,
    }
}
