namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The decor series offer's state.
    /// </summary>
    public partial class StoreManager
    {
        public DecorSeriesOfferData decorSeriesOfferData = new DecorSeriesOfferData();
    }
}
