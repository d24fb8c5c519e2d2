using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UINameChangeDialog
    {
        UIButton closeButtonPart;

        /// <summary>
        /// The button that closes the dialog unchanged: the overlay's close button, joined as it
        /// opens (the first name's guide hides it).
        /// </summary>
        public UIButton closeButton
        {
            get
            {
                if (closeButtonPart == null)
                {
                    closeButtonPart = CloseButton.GetComponent<UIButton>() ?? CloseButton.gameObject.AddComponent<UIButton>();
                }
                return closeButtonPart;
            }
            set => closeButtonPart = value;
        }
    }
}
