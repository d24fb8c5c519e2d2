namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A game scene with rooms, crops and units (garden or house).
    /// </summary>
    public class CoreGame : BaseGame
    {
    }
}
