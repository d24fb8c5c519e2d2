namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Added to the view of a unit in a house whose category lets units move; UnitViewCtrlHouseHandler
    /// holds its logic.
    /// </summary>
    public class UnitViewCtrlHouse : UnitViewCtrl
    {
    }
}
