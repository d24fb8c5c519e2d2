using Miraren.AdorableGarden.Template;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A skin or hair colour option, shown as a swatch of the colour.
    /// </summary>
    public class UIAvatarOptionColor : UIAvatarOption
    {
        public Graphic colorGraphic;

        protected override void OnInitialize(AvatarDef def)
        {
            if (colorGraphic != null)
            {
                colorGraphic.color = def.color;
            }
        }
    }
}
