namespace Miraren.UI
{
    public partial class UIWidget
    {
        /// <summary>
        /// Takes the widget down when its owner unloads: it is hidden at once, without the hide animation.
        /// </summary>
        public void Unload()
        {
            HideInstant();
        }
    }
}
