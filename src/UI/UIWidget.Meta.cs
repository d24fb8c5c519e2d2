namespace Miraren.UI.MetaUI
{
    public partial class UIAnchor
    {
        /// <summary>
        /// Takes the child off the anchor and destroys it, giving nothing back to the caller; the
        /// same as RemoveChild.
        /// </summary>
        public void RemoveChildNoReturn()
        {
            RemoveChild();
        }
    }
}
