using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Tints the sprites of an avatar part (skin, or an instantiated hair) with a colour look.
    /// </summary>
    public class AvatarPartColorView : MonoBehaviour
    {
        public SpriteRenderer[] renderers;
        public AvatarDef Def { get; private set; }

        public void Initialize(AvatarDef def)
        {
            Def = def;
            if (def == null)
            {
                return;
            }
            foreach (var rndr in renderers)
            {
                if (rndr != null)
                {
                    rndr.color = def.color;
                }
            }
        }
    }
}
