using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows one of several sprites on the SpriteRenderer beside it (e.g. an undug spot's variant); index picks which.
    /// </summary>
    public class SpriteSelector : MonoBehaviour
    {
        public Sprite[] sprites = new Sprite[0];
        int selected;

        public int index
        {
            get { return selected; }
            set
            {
                selected = value;
                SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = sprites.Length > 0 ? sprites[value] : null;
            }
        }
    }
}
