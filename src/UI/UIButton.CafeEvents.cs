using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    public partial class UIButton
    {
        /// <summary>
        /// The image drawing the button (the button's own Image unless another is set).
        /// </summary>
        public Image buttonImage
        {
            get
            {
                if (image == null)
                {
                    image = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
                }
                return image;
            }
            set { image = value; }
        }

        Image image;

        /// <summary>
        /// The button's own canvas group.
        /// </summary>
        public CanvasGroup GetCanvasGroup()
        {
            return GetCanvasGroup(false);
        }
    }
}
