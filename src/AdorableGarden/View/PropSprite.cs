using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The sprite a prop places on each of its anchors: its sorting group and the animator that
    /// plays Display and Ping.
    /// </summary>
    public class PropSprite : MonoBehaviour
    {
        public SortingGroup sortingGroup;
        public Animator anim;

        /// <summary>
        /// Shows or hides the sprite.
        /// </summary>
        public void SetDisplay(bool isDisplay)
        {
            gameObject.SetActive(isDisplay);
        }
    }
}
