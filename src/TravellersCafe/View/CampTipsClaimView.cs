using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class CampTipsClaimView : MonoBehaviour
    {
    }
}
