/*
 * Lists the states a perk can be in; None comes first, so it is the value of a status that was
 * never set.
 */
namespace Miraren.AdorableGarden.Model
{
    public enum PerkStatus
    {
        None,
        Idle,
        LOCKED,
        HIDDEN,
        OWNED,
        Active,
        Inactive,
        InUse,
        Equipped,
        Consumed,
    }
}
