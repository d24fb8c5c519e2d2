namespace Miraren.AdorableGarden.View
{
    public partial class DecorSeriesCardView
    {
        /// <summary>
        /// Releases what Bind loaded: each circle's decor icon and chest info, and the cost button.
        /// </summary>
        public void Unload()
        {
            if (circles != null)
            {
                foreach (DecorSeriesCardCircle circle in circles)
                {
                    circle.decorIcon?.Unload();
                    circle.chestInfo?.Unload();
                }
            }
            costButton?.Unload();
        }
    }
}
