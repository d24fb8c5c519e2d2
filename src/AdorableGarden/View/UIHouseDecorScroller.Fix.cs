namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseDecorScroller
    {
        /// <summary>
        /// Whether the grid has been built; guides wait for it before scrolling to a decor.
        /// </summary>
        public bool IsInitialized { get; set; }
    }
}
