using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The show/hide Animator a plain overlay's prefab carries: its "Hide" clip ends by closing the overlay (the
    /// blank prefab plays no clip, so the overlay closes on the next frame).
    /// </summary>
    public class UIOverlayHideAnim : MonoBehaviour
    {
        Animator anim;

        void Awake()
        {
            anim = gameObject.AddComponent<Animator>();
        }

        void Update()
        {
            if (anim.GetBool("Hide"))
            {
                anim.ResetTrigger("Hide");
                GetComponent<UIOverlay>().Close();
            }
        }
    }
}
