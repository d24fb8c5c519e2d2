using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One star of a challenge rating: its fill (the part of the rating above the star's index),
    /// the sprite the fill shows, and the animator that highlights it when it turns full.
    /// </summary>
    public class UIChallengeRatingSingleView : MonoBehaviour
    {
        public Image fill;
        public SkyAssetSpriteRenderer fillRndr;
        public Animator anim;
    }
}
