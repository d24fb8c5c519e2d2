namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// Guest Erika waiting in the cafe until the login-reward tutorial is done.
    /// </summary>
    public class UnitStateErikaWait : UnitState
    {
    }
}
