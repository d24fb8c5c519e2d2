using Miraren.UI;

namespace Miraren.UI.MetaUI
{
    public partial class UIAnchor
    {
        /// <summary>
        /// The pool the anchor takes its child from when it has no prefab of its own.
        /// </summary>
        public UIObjectPool objectPool { get; private set; }

        /// <summary>
        /// Lets the anchor take its child from the pool: with no prefab and no child, a pooled object is placed here.
        /// </summary>
        public void SetObjectPool(UIObjectPool pool)
        {
            objectPool = pool;
            if (!hasChild && prefab == null && pool != null)
            {
                AddChild(pool.Get().transform);
            }
        }
    }
}
