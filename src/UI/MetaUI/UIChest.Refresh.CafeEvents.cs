namespace Miraren.UI.MetaUI
{
    public partial class UIChest
    {
        /// <summary>
        /// Shows the widget again for its chest (a cost after a purchase ...), its info part redrawn; a widget without a
        /// chest stays hidden.
        /// </summary>
        public void Refresh()
        {
            gameObject.SetActive(Chest != null);
            chestInfo?.SetChest(game, gameView, Chest, Options);
        }
    }
}
