/*
 * Lists what daily quests can count. Members take numbers from their order, starting at 0.
 * Inserting or reordering members changes the number of every later member, and renaming one
 * changes its text key.
 */
namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// What a daily quest counts; the quest text key is "Quest/" + the type's name.
    /// </summary>
    public enum QuestType
    {
        BcpClaim,
        GenerateIngredient,
        GenerateCoin,
        ServeCocktail,
        DeliverBoat,
        DeliverIcebreaker,
        ExpeditionHarvestFlowers,
        ExpeditionEmory,
        PlateTray,
        BakeBread,
        BlueberryMilkshake,
        ProduceCake,
        LodgeActiveFirst,
        LodgeActiveSecond,
        UpgradeCampFacilityFirst,
        PlaceNurseryWater,
        BreadPlaced,
        BreadRemoved,
        BuyUnit,
        CollectGold,
        CollectTicket,
        CollectTip,
        CraftUnit,
        FairyLevelUp,
        FairyUnlocked,
        GuestServed,
        GuestSpecialServed,
        PurchaseViewOpen,
        RoadmapBelletClaimed,
        RoomExpanded,
        SpotSpeciesEncounter,
        UseIcebreaker,
        UsePromoter,
    }
}
