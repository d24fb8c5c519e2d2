using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UINameChangeDialog
    {
        UIButton closeButtonPart;

        /// <summary>
        /// The button that closes the dialog unchanged; made when the prefab holds none (the
        /// first name's guide hides it).
        /// </summary>
        public UIButton closeButton
        {
            get
            {
                if (closeButtonPart == null)
                {
                    closeButtonPart = Part<UIButton>("CloseButton");
                }
                return closeButtonPart;
            }
            set => closeButtonPart = value;
        }
    }
}
