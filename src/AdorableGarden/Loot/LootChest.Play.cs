namespace Miraren.AdorableGarden.Loot
{
    public partial class LootChest
    {
        /// <summary>
        /// One ad to watch.
        /// </summary>
        public static LootChest ChestWatchAd() => ChestWatchAd(Numeric.IdleNum.one);

        /// <summary>
        /// Hires a gardener for a floor: dropType is the gardener's unit template, prop1 the floor.
        /// </summary>
        public static LootChest ChestChooseGardener(string floorId, string staffUnitTemplateId) => new LootChest(SpecType.Choose_Gardener, Numeric.IdleNum.one, staffUnitTemplateId) { prop1 = floorId };

        /// <summary>
        /// Adds gardeners to a floor: dropType is the floor, dropLvl how many.
        /// </summary>
        public static LootChest ChestAddGardenerCount(string floorId, int count) => new LootChest(SpecType.FLOOR_STAFF, Numeric.IdleNum.one, floorId) { dropLvl = count };
    }
}
