using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The three how-to-play lines of a mini-game's intro dialog.
    /// </summary>
    public class HowToPlayView : MonoBehaviour
    {
        public TMP_Text howToPlay1Text;
        public TMP_Text howToPlay2Text;
        public TMP_Text howToPlay3Text;
    }
}
