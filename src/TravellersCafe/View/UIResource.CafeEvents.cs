namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A resource counter shows a loot entry through its SetChest, as the loot pools hand it out.
    /// </summary>
    public partial class UIResource : IChestHandler
    {
    }
}
