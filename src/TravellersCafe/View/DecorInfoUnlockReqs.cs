using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The unlock-requirements part of a decor's info panel: one requirement text a pooled line.
    /// </summary>
    public class DecorInfoUnlockReqs : MonoBehaviour
    {
        public UIObjectPool reqTextPool;
    }
}
