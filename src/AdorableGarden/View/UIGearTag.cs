using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One gear tag: its text and the graphics tinted in the tag's colours.
    /// </summary>
    public class UIGearTag : MonoBehaviour
    {
        public TMP_Text tagText;
        public Graphic[] backGraphics;
        public Graphic[] frontGraphics;
    }
}
