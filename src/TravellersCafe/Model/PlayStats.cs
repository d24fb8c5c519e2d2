namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// Keys of the cafe's player counters; the LTV ones are in thousandths of a USD.
    /// </summary>
    public enum PlayStats
    {
        LTV_PULL_USD,
        LTV_AD_USD,
        AllTimeScore,
        BoughtUnitCount,
        CookiesInOvenTime,
        CraftsUnitCount,
        Deliver,
        ExpireVisitorPaid,
        FOOD_DELIVERED,
        FairyLevelUp,
        FairyUnlocked,
        FairyUpgraded,
        GrowingItemHarvested,
        NumQuestCompleted,
        NumQuestGenerated,
        OrdersTaken,
        QuestComplete,
        RoadmapLevelClaimed,
        RoomExpanded,
        SanctuaryBarnFull,
        SanctuaryHatchedFairies,
        SanctuaryMaker1ItemNum,
        SanctuaryMaker2ItemNum,
        Seeds,
        StatsChocolatesCrafted,
        StatsSweetsCrafted,
        StompOff,
        TOTAL_BREADS_BAKED,
        TOTAL_BREAD_BAKED,
        TreasureHuntDigCounts,
        VisitCampVisitorEntered,
    }
}
