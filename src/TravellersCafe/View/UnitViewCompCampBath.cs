namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The part of a guest's view shown while it uses the camp bath.
    /// </summary>
    public class UnitViewCompCampBath : UnitViewComp
    {
    }
}
