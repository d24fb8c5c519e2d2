using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A button on the garden's heads-up display; guides point the tutorial hand at its button.
    /// </summary>
    public class HeadsUpDisplayButton : MonoBehaviour
    {
        public UIButton button;
    }
}
