namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The stork special guest's icon.
    /// </summary>
    public class UnitViewCompSpecialGuestStork : UnitViewCompUIIcon
    {
    }
}
