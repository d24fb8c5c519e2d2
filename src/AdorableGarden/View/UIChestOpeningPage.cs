using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A page of the chest opening overlay (the loot box intro, a reward, the reward list), played
    /// by its animator; a tap speeds the animation up.
    /// </summary>
    public class UIChestOpeningPage : MonoBehaviour
    {
        public Animator anim;

        /// <summary>
        /// Makes the part its prefab would hold and does not: the animator that plays the page.
        /// </summary>
        void Awake()
        {
            if (anim == null)
            {
                anim = gameObject.AddComponent<Animator>();
            }
        }

        public void SpeedUpAnimation(float speed)
        {
            anim.speed = speed;
        }

        /// <summary>
        /// The tap that ends a press: the animation goes back to its normal speed.
        /// </summary>
        public void OnScreenButtonClick()
        {
            anim.speed = 1f;
        }
    }
}
