using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca's rules: how many rewards there are to find and how long a game lasts.
    /// </summary>
    public class SpecialGuestStarAlpacaHowToPlayView : MonoBehaviour
    {
        public TMP_Text rewardCountText;
        public TMP_Text playTimeText;

        public void Initialize(int totalRewardCount, int totalPlaySecs)
        {
            rewardCountText?.SetText(totalRewardCount.ToString());
            playTimeText?.SetText(totalPlaySecs.ToString());
        }
    }
}
