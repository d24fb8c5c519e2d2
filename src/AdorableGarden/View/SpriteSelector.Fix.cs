using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class SpriteSelector
    {
        /// <summary>
        /// The SpriteRenderer the selected sprite shows on.
        /// </summary>
        public SpriteRenderer spriteRenderer => GetComponent<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
    }
}
