namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The moon rabbit special guest's icon.
    /// </summary>
    public class UnitViewCompSpecialGuestMoonRabbit : UnitViewCompUIIcon
    {
    }
}
