using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ItemStackObject; ItemStackObjectExt holds its logic.
    /// </summary>
    public class ItemStackObject : MonoBehaviour
    {

        public void OnEnable() => ItemStackObjectExt.OnEnable(this);

        public void PlayTrigger(string trigger) => ItemStackObjectExt.PlayTrigger(this, trigger);

        public void Destroy() => ItemStackObjectExt.Destroy(this);

        public void OnDestroyEvent() => ItemStackObjectExt.OnDestroyEvent(this);
    }
}
