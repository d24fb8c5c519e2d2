namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseRequestDecorSelectView
    {
        /// <summary>
        /// Takes down the buy widget it opened, when the view holding it unloads.
        /// </summary>
        public void Unload()
        {
            anchorBuyWidget?.Unload();
            BuyWidget = null;
        }
    }
}
