using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern
{
    /// <summary>
    /// The layer the lantern and valentine events put on the cafe while they run: one pool of picked-up
    /// lanterns per lantern type (0 to 3), and the host of the pickup coroutines.
    /// </summary>
    public class LiveEventLanternSubView : MonoBehaviour
    {
        public GameObjectPool[] lanternPools;
    }
}
