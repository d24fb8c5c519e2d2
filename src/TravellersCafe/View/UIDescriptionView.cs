using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A line of description text, e.g. one unlock requirement or bonus in a list.
    /// </summary>
    public class UIDescriptionView : MonoBehaviour
    {
        public TMP_Text descText;
    }
}
