using Miraren;
using Miraren.Numeric;
using Miraren.TravellersCafe;

namespace LootData
{
    /// <summary>
    /// An amount of one kind of loot or cost: specType says what kind, dropType which one of that kind (a decor,
    /// a skin ... id; null for plain resources), dropCount how many.
    /// </summary>
    public class Chest
    {
        public SpecType specType;
        public string dropType;
        public SkyNum dropCount;
        /// <summary>
        /// The level or bonus of what is given (a bread's bonus hearts ...).
        /// </summary>
        public int dropLvl;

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

        public override string ToString()
        {
            return dropType == null ? specType + " x" + dropCount : specType + ":" + dropType + " x" + dropCount;
        }

        public static Chest ChestAcorn(SkyNum count)
        {
            return new Chest(SpecType.Acorn, count);
        }
    }
}
