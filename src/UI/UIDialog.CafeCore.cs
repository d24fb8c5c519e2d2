namespace Miraren.UI
{
    public partial class UIDialog
    {
        /// <summary>
        /// Where the dialog shows its picture (e.g. the decor it is about).
        /// </summary>
        public MetaUI.UIAnchor anchorIcon;
    }
}
