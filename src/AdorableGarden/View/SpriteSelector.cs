using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one of several sprites on the SpriteRenderer beside it; selectedIndex picks which, an index past the
    /// last sprite showing the last.
    /// </summary>
    public partial class SpriteSelector : MonoBehaviour
    {
        public Sprite[] sprites;
        int index;

        public int selectedIndex
        {
            get => index;
            set
            {
                index = value;
                GetComponent<SpriteRenderer>().sprite = sprites[Mathf.Min(value, sprites.Length - 1)];
            }
        }
    }
}
