namespace Miraren.TravellersCafe.View
{
    public partial class DecorUpgradeCellView
    {
        /// <summary>
        /// The decor slot the cell shows.
        /// </summary>
        public string DecorSlotTemplateId { get; private set; }
    }
}
