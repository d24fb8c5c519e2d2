namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca special guest's icon.
    /// </summary>
    public class UnitViewCompSpecialGuestStarAlpaca : UnitViewCompUIIcon
    {
    }
}
