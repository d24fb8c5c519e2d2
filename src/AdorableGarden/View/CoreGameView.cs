namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Root view of a game scene with rooms (garden or house).
    /// </summary>
    public partial class CoreGameView : BaseGameView
    {
    }
}
