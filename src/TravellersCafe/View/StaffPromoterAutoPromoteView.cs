using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class StaffPromoterAutoPromoteView : MonoBehaviour
    {
    }
}
