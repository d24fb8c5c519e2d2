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

    /// <summary>
    /// Keys of the cafe's player counters; the LTV ones are in thousandths of a USD.
    /// </summary>
    public enum PlayStats
    {
        LTV_PULL_USD,
        LTV_AD_USD,
        NumQuestGenerated,
        NumQuestCompleted,
        CraftsUnitCount,
        RoomExpanded,
        BoughtUnitCount,
        RoadmapLevelClaimed,
        FairyLevelUp,
        FairyUpgraded,
        FairyUnlocked,
        TOTAL_BREADS_BAKED,
    }
}
