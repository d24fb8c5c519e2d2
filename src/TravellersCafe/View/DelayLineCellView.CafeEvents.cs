namespace Miraren.TravellersCafe.View
{
    public partial class DelayLineCellView
    {
        /// <summary>
        /// The line's length along the scroll direction, what the scroller gives its cell.
        /// </summary>
        public float size = 100f;
    }
}
