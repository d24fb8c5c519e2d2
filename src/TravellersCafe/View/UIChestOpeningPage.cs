using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A page of the chest-opening overlay; it is done when its animator reaches a state tagged Idle.
    /// </summary>
    public class UIChestOpeningPage : MonoBehaviour
    {
        public Animator anim;

        protected virtual void Awake()
        {
            anim = anim ?? GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();
        }

        public bool IsCanGoToNextAnimation()
        {
            return anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle");
        }

        public IEnumerator WaitForAnimation()
        {
            while (!IsCanGoToNextAnimation())
            {
                yield return null;
            }
            anim.speed = 1f;
        }

        public void SpeedUpAnimation(float speed)
        {
            anim.speed = speed;
        }
    }
}
