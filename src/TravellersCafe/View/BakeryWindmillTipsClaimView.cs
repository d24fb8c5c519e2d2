using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class BakeryWindmillTipsClaimView : MonoBehaviour
    {
    }
}
