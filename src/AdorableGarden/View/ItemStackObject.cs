using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One item of an ItemStack: its sprite and animator; a pooled one goes back to its pool when
    /// destroyed (ItemStackObjectExt).
    /// </summary>
    public partial class ItemStackObject : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public Animator animator;
        public GameObjectPoolChild poolChild;
        public bool IsAnimating;

        void OnEnable() => ItemStackObjectExt.OnEnable(this);

        public void PlayTrigger(string trigger) => ItemStackObjectExt.PlayTrigger(this, trigger);

        public void Destroy() => ItemStackObjectExt.Destroy(this);

        public void OnDestroyEvent() => ItemStackObjectExt.OnDestroyEvent(this);
    }
}
