namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Where a house decor goes: the room's surfaces (wallpaper, flooring) or items on them.
    /// </summary>
    public enum HouseDecorType
    {
        None,
        Default,
        Wall,
        Wallpaper = Wall,
        Floor,
        Flooring = Floor,
        WallItem,
        FloorItem,
        Carpet,
        Cushion,
        Tatami,
        Accessory,
        Accesories = Accessory,
        LEFT_WALL,
        CatHouse,
        Topper,
        Decor,
        WALL = Wall,
        DecoWallItem = WallItem,
        DecoFloorItem = FloorItem,
        Rug = Carpet,
        /// <summary>
        /// No one type (a filter of 0): the decor filters show every type.
        /// </summary>
        NUB = None,
        Unknown = NUB,
    }
}
