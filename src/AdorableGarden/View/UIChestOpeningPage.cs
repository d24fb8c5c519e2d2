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

        public void SpeedUpAnimation(float speed)
        {
            anim.speed = speed;
        }
    }
}
