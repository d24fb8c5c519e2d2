namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// Keys of the cafe's player counters; the LTV ones are in thousandths of a USD. An order taken is
    /// the food delivered: the three names read the one counter the order action adds to;
    /// the breads baked are counted under one of their two names.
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
        FairyLevelUp,
        FairyUnlocked,
        FairyUpgraded,
        GrowingItemHarvested,
        NumQuestCompleted,
        NumQuestGenerated,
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
        TreasureHuntDigCounts,
        VisitCampVisitorEntered,
        FOOD_DELIVERED = Deliver,
        OrdersTaken = Deliver,
        TOTAL_BREAD_BAKED = TOTAL_BREADS_BAKED,
    }
}
