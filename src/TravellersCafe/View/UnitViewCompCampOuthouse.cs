namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The part of a guest's view shown while it uses the camp outhouse.
    /// </summary>
    public class UnitViewCompCampOuthouse : UnitViewComp
    {
    }
}
