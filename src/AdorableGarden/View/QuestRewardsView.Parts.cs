using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class QuestRewardsView
    {
        /// <summary>
        /// A blank prefab has no parts: a slot for each of a quest's (at most two) rewards, the ads
        /// info, and the free and ad buttons (with their labels) running their click handlers.
        /// </summary>
        void Awake()
        {
            if (BlankPrefabParts.Add(this).rewardInfos.Length == 0)
                rewardInfos = new[] { GardenView.Part<UIChestInfo>(transform, "RewardInfo0"), GardenView.Part<UIChestInfo>(transform, "RewardInfo1") };
            BlankPrefabParts.Add(buttonFree).onClick.AddListener(OnFreeButtonClick);
            BlankPrefabParts.Add(buttonAds).onClick.AddListener(OnAdsButtonClick);
        }
    }
}
