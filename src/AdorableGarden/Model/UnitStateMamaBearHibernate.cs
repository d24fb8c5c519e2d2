namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Mama Bear sleeps until her next rewards are ready.
    /// </summary>
    public class UnitStateMamaBearHibernate : UnitState
    {
    }
}
