using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca's found rewards, one anchor a reward; empty slots show the no-reward icon.
    /// </summary>
    public class SpecialGuestStarAlpacaItemPreviews : MonoBehaviour
    {
        public UIAnchor[] anchorRewards = new UIAnchor[0];
        public GameObject[] noRewardIcons = new GameObject[0];

        public void Initialize(CoreGame game, CoreGameView gameView, List<LootData.Chest> foundRewards) => SpecialGuestStarAlpacaUtil.InitializeItemPreviews(game, gameView, this, foundRewards);

        public void Unload()
        {
            foreach (UIAnchor anchor in anchorRewards)
            {
                anchor?.Unload();
            }
        }
    }
}
