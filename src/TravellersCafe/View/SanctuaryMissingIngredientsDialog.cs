using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class SanctuaryMissingIngredientsDialog : MonoBehaviour
    {
    }
}
