using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One repair-charge slot: its filled art shows while a charge is held for it.
    /// </summary>
    public class DailyStreakChargeSlot : MonoBehaviour
    {
        public GameObject filledPanel;

        public void SetFilled(bool isFilled)
        {
            if (filledPanel != null)
                filledPanel.SetActive(isFilled);
        }
    }
}
