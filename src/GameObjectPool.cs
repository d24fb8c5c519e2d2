using Miraren.UI;
using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// The pool the scenes place for world objects; it reuses copies as UIObjectPool does.
    /// </summary>
    public partial class GameObjectPool : UIObjectPool
    {
    }

    /// <summary>
    /// Marks a copy made by a pool, so whoever holds it can hand it back.
    /// </summary>
    public class GameObjectPoolChild : MonoBehaviour
    {
        public UIObjectPool pool;

        public void Release() => pool.Release(this);
    }
}
