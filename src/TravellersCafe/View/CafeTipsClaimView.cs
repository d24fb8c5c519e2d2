using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class CafeTipsClaimView : MonoBehaviour
    {
    }
}
