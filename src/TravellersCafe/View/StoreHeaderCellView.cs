using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The line above an offer set in a store tab, showing the set's name.
    /// </summary>
    public class StoreHeaderCellView : MonoBehaviour
    {
        public TMP_Text headerText;
    }
}
