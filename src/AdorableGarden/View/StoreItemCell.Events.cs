namespace Miraren.AdorableGarden.View
{
    public partial class StoreItemCell
    {
        /// <summary>
        /// Lets go of the offer shown and its cost button, when the view holding the cell unloads.
        /// </summary>
        public void Unload()
        {
            costButton?.Unload();
            onPurchaseRequested = null;
            Offer = null;
        }
    }
}
