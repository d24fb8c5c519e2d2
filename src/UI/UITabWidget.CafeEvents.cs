namespace Miraren.UI
{
    public partial class UITabWidget
    {
        /// <summary>
        /// Set while a page change is still animating; a tutorial waits for it to end before pointing at the page.
        /// </summary>
        public bool isAnimating { get; set; }
    }
}
