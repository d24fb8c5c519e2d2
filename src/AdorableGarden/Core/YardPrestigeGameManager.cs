using UnityEngine;

namespace Miraren.AdorableGarden.Core
{
    /// <summary>
    /// Root of the yard-prestige scene: it shows the loading screen while the yard renovates.
    /// </summary>
    public class YardPrestigeGameManager : MonoBehaviour
    {
        void Start()
        {
            YardPrestigeGameManagerExt.OnStart(this);
        }
    }
}
