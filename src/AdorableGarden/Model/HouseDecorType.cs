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
        /// <summary>
        /// No one type: the decor filters show every type.
        /// </summary>
        NUB,
        Unknown = NUB,
        LEFT_WALL,
        CatHouse,
        Topper,
        Decor,
        WALL = Wall,
        DecoWallItem = WallItem,
        DecoFloorItem = FloorItem,
        Rug = Carpet,
    }
}
