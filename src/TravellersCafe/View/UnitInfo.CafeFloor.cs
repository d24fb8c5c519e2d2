namespace Miraren.TravellersCafe.View
{
    public partial class UnitInfo
    {
    }
}
