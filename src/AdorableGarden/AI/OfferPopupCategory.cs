namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Popup categories of store offers: an automatic popup of one category blocks the others of
    /// that category for the session.
    /// </summary>
    public static class OfferPopupCategory
    {
        /// <summary>
        /// Offers that stay in the store for good, such as the skip-it pass and double gold.
        /// </summary>
        public const string Perma = "Perma";
    }
}
