namespace Miraren.AdorableGarden.View
{
    public partial class GardenGameView
    {
        /// <summary>
        /// The garden scene opens on the garden view, so it is displayed once the scene has started.
        /// </summary>
        void Start()
        {
            IsViewDisplayed = true;
        }
    }
}
