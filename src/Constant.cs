using Miraren.TravellersCafe;

/// <summary>
/// Loot kinds the cafe's store cells test for.
/// </summary>
public static class Constant
{
    /// <summary>
    /// A decor sold in a store.
    /// </summary>
    public const SpecType kLootDecor = SpecType.DECOR;
}
