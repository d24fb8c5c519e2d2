namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The resource counters shown on an overlay.
    /// </summary>
    public class UIOverlayResourcesSubView : UIOverlaySubView
    {
        public UIResourceViewList resourceViewList;
    }
}
