namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Root view of the yard.
    /// </summary>
    public partial class YardGameView : CoreGameView
    {
    }
}
