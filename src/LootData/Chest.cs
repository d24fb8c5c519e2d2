using Miraren;
using Miraren.Numeric;
using Miraren.TravellersCafe;

namespace LootData
{
    /// <summary>
    /// An amount of one kind of loot or cost: specType says what kind, dropType which one of that kind (a decor,
    /// a skin ... id; null for plain resources), dropCount how many.
    /// </summary>
    public partial class Chest
    {
        public SpecType specType;
        public string dropType;
        public SkyNum dropCount;
        /// <summary>
        /// The level or bonus of what is given (a bread's bonus hearts ...).
        /// </summary>
        public int dropLvl;
        /// <summary>
        /// An IAP cost's product ids: iOS, Android, iOS China.
        /// </summary>
        public string prop1;
        public string prop2;
        public string prop3;

        public Chest()
        {
        }

        public Chest(SpecType specType, SkyNum dropCount, string dropType = null)
        {
            this.specType = specType;
            this.dropCount = dropCount;
            this.dropType = dropType;
        }

        public Chest(Chest other)
        {
            specType = other.specType;
            dropType = other.dropType;
            dropCount = other.dropCount;
            dropLvl = other.dropLvl;
            prop1 = other.prop1;
            prop2 = other.prop2;
            prop3 = other.prop3;
        }

        public static Chest ChestAcorn(long count) => new Chest(SpecType.ACORNS, count);

        public static Chest ChestIngredientFlour(long count) => new Chest(SpecType.FLOUR, count);

        public static Chest ChestGems(long gemAmount) => new Chest(SpecType.GEMS, gemAmount);

        public static Chest ChestSpade(long count) => new Chest(SpecType.SPADE, count);

        public static Chest ChestBattlePassPoints(long count) => new Chest(SpecType.BATTLE_PASS_POINT, count);

        public static Chest ChestStars(long starAmount) => new Chest(SpecType.STARS, starAmount);

        public static Chest ChestNail(long count) => new Chest(SpecType.NAIL, count);

        public static Chest ChestAdSkipTix(long count) => new Chest(SpecType.SKIP_AD_TICKET, count);

        /// <summary>
        /// One rewarded ad as a cost; dropType names where it is watched.
        /// </summary>
        public static Chest ChestWatchAd(Miraren.Ads.SkyAdsCategory category) => new Chest(SpecType.AD_PURCHASE, 1, category.ToString());

        /// <summary>
        /// The decor unlocked (a requirement: the decor is built).
        /// </summary>
        public static Chest ChestDecor(string decorId) => new Chest(SpecType.UNLOCK_DECOR, 1, decorId);

        /// <summary>
        /// The room unlocked (a requirement: the room is open).
        /// </summary>
        public static Chest ChestRoom(string roomId) => new Chest(SpecType.UNLOCK_ROOM, 1, roomId);

        public static Chest ChestIAPProduct(string idIos, string idAndroid, string idIosChina) => new Chest(SpecType.IAP, 1) { prop1 = idIos, prop2 = idAndroid, prop3 = idIosChina };

        public static Chest ChestSkin(string skinId) => new Chest(SpecType.SkinId, 1, skinId);

        public static Chest ChestSkinShard(string skinId, int count) => new Chest(SpecType.Skin_Shard, count, skinId);

        public static Chest ChestDecorShard(string decorId, int count) => new Chest(SpecType.DECOR_SHARD, count, decorId);

        public static Chest ChestEventConsumableHarvestSuperFork(SkyNum count) => new Chest(SpecType.LIVE_EVENT_CONSUMABLE_SUPERFORK_HARVEST, count);

        /// <summary>
        /// Pulls of the gacha of the event with this id.
        /// </summary>
        public static Chest ChestEventGacha(string eventId, int count) => new Chest(SpecType.RANDOM_DROP, count, eventId);

        /// <summary>
        /// Each event's token, of the type its live-event controller's GetEventTokenType gives.
        /// </summary>
        public static Chest ChestEventTokenEarth(SkyNum count) => new Chest(SpecType.LIVE_EVENT_TOKEN_EARTH, count);

        public static Chest ChestEventTokenEaster(SkyNum count) => new Chest(SpecType.TokenEaster, count);

        public static Chest ChestEventTokenLantern(SkyNum count) => new Chest(SpecType.LiveEventTokenLantern, count);

        public static Chest ChestEventTokenPlanes(SkyNum count) => new Chest(SpecType.COMMODITY_EVENT_TOKEN_6, count);

        public static Chest ChestEventTokenPride(SkyNum count) => new Chest(SpecType.BP3, count);

        public static Chest ChestEventTokenSummer(SkyNum count) => new Chest(SpecType.EventToken600, count);

        public static Chest ChestEventTokenValentine(SkyNum count) => new Chest(SpecType.EventTokenValentine, count);

        public static Chest ChestEventTokenWinter(SkyNum count) => new Chest(SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN, count);

        public override string ToString()
        {
            return dropType == null ? specType + " x" + dropCount : specType + ":" + dropType + " x" + dropCount;
        }

        public static Chest ChestAcorn(SkyNum count)
        {
            return new Chest(SpecType.Acorn, count);
        }

        public static Chest ChestAcornTixA(long count) => new Chest(SpecType.ACORN_TIX_A, count);

        public static Chest ChestAcornTixB(long count) => new Chest(SpecType.ACORN_TIX_B, count);

        public static Chest ChestAcornTixC(long count) => new Chest(SpecType.ACORN_TIX_C, count);

        public static Chest ChestPlank(long count) => new Chest(SpecType.PLANK, count);

        public static Chest ChestBrick(long count) => new Chest(SpecType.BRICK, count);

        public static Chest ChestEventTokenHarvest(SkyNum count) => new Chest(SpecType.LIVE_EVENT_TOKEN_HARVEST, count);

        public static Chest ChestEventTokenSpooky(SkyNum count) => new Chest(SpecType.TokenEventSpooky, count);

        /// <summary>
        /// A pet unlocked for good.
        /// </summary>
        public static Chest ChestPet(string petId) => new Chest(SpecType.UNLOCK_PET, 1, petId);

        /// <summary>
        /// A time-limited pet: dropCount is its unix expiry time.
        /// </summary>
        public static Chest ChestPetTimeLimited(string petId, long unlockUntil) => new Chest(SpecType.UNLOCK_PET, unlockUntil, petId);
    }
}
