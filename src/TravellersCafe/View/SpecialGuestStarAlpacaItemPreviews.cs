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

        /// <summary>
        /// A blank prefab has no slots: one a treasure the hunt hides, each an anchor and its no-reward icon.
        /// </summary>
        void Awake()
        {
            if (anchorRewards.Length > 0)
                return;
            anchorRewards = new UIAnchor[Buff.BuffStarAlpaca.TREASURE_COUNT];
            noRewardIcons = new GameObject[anchorRewards.Length];
            for (int i = 0; i < anchorRewards.Length; i++)
            {
                anchorRewards[i] = new GameObject("AnchorReward" + i, typeof(RectTransform)).AddComponent<UIAnchor>();
                anchorRewards[i].transform.SetParent(transform, false);
                noRewardIcons[i] = new GameObject("NoRewardIcon" + i);
                noRewardIcons[i].transform.SetParent(transform, false);
            }
        }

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
