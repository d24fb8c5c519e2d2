/*
 * States that a decor item or a table set can be in; UnlockTableSet takes one.
 */
namespace Miraren.AdorableGarden.Model
{
    public enum DecorStatus
    {
        HIDDEN,
        Locked,
        VISIBLE,
        INSTALLED,
        InUse,
        InUseNeedViewUpdate,
        PlacedOnTable,
    }
}
