namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Root view of the house scene.
    /// </summary>
    public partial class HouseGameView : CoreGameView
    {
        public Model.HouseCategory CurHouseCategory { get; set; }
    }
}
