using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class SanctuaryBarnItemReceiver : MonoBehaviour
    {
    }
}
