using Miraren.AdorableGarden.Model;
using Miraren.Numeric;

public static partial class SpecTypeExtension
{
    /// <summary>
    /// How much of a garden spec type the player owns; the garden's SpecTypeExt counts it.
    /// </summary>
    public static IdleNum GetPlayerOwnCount(Miraren.AdorableGarden.Loot.SpecType specType, BaseGame game) => Miraren.AdorableGarden.Loot.SpecTypeExt.GetPlayerOwnCount(game, specType);
}
