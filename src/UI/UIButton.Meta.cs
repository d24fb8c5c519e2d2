using UnityEngine.UI;

namespace Miraren.UI
{
    public partial class UIButton
    {
        Graphic graphic;

        /// <summary>
        /// The graphic that draws the button (its sprite renderer sits beside it); the button's
        /// own image when no other is set.
        /// </summary>
        public Graphic buttonGraphic
        {
            get { return graphic != null ? graphic : (graphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>()); }
            set { graphic = value; }
        }
    }
}
