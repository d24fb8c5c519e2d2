namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The finer kind of a house decor, used to name and filter it (the decor filter lists every
    /// kind but Invalid).
    /// </summary>
    public enum HouseDecorSubType
    {
        Invalid,
        Unknown,
        Wall,
        WallPaper,
        WallType,
        Floor,
        Board,
        HouseDecorTypeLighting,
        HouseDecorTypePlant,
        HouseDecorTypeRug,
        HouseDecorTypeSeating,
        HouseDecorTypeStorage,
        HouseDecorTypeTable,
        HouseDecorTypeWallDecoration,
        HouseDecorTypeYard,
    }
}
