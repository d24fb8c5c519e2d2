using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// An anchor that, lacking a prefab of its own, takes its child from an object pool and gives it back on Unload.
    /// </summary>
    public class UIPoolAnchor : UIAnchor
    {
        public UIObjectPool ObjectPool { get; private set; }

        /// <summary>
        /// True when the anchor makes its child from its own prefab and needs no pool.
        /// </summary>
        public bool IsCanAutoAddChild()
        {
            return prefab != null;
        }

        public void SetObjectPool(UIObjectPool pool)
        {
            ObjectPool = pool;
        }

        public new Transform AddChild()
        {
            if (!hasChild && prefab == null && ObjectPool != null)
            {
                AddChild(ObjectPool.Get().transform);
            }
            return base.AddChild();
        }

        public new void Unload()
        {
            if (hasChild && prefab == null && ObjectPool != null)
            {
                ObjectPool.Release(child);
            }
            base.Unload();
        }
    }
}
