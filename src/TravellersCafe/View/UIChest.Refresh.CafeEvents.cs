namespace Miraren.TravellersCafe.View
{
    public partial class UIChest
    {
        /// <summary>
        /// Shows the widget again for its chest (a cost after a purchase ...); a widget without a chest stays hidden.
        /// </summary>
        public void Refresh()
        {
            gameObject.SetActive(Chest != null);
        }
    }
}
