using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One bonus of a staff in the staff buffs list.
    /// </summary>
    public class StaffBuffView : MonoBehaviour
    {
        public TMP_Text buffText;
    }
}
