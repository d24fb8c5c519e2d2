using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A drawn part of an avatar (face or hair): the prefab of its look, instantiated under it.
    /// </summary>
    public class AvatarPartView : MonoBehaviour
    {
        public AvatarDef Def { get; private set; }
        public GameObject Instance { get; private set; }

        /// <summary>
        /// Draws the look; a null look or one without a prefab leaves the part empty.
        /// </summary>
        public void Initialize(AvatarDef def)
        {
            Unload();
            Def = def;
            if (def?.prefab != null && def.prefab.IsSet())
            {
                Instance = def.prefab.Instantiate();
                Instance.transform.SetParent(transform, false);
                Instance.layer = gameObject.layer;
            }
        }

        public void Unload()
        {
            if (Instance != null)
            {
                Destroy(Instance);
                Instance = null;
            }
            Def = null;
        }
    }
}
