using Miraren.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeResultView
    {
        /// <summary>
        /// A blank prefab has no parts: the challenge info, house render and rating text, the reward panel with
        /// its rewards (their pool copies a blank reward showing its chest and rating), the star pool (copies of
        /// a blank star with its fill, sprite and animator), the vfx pool, and the screen button (its click skips
        /// the count-up, then closes the view).
        /// </summary>
        void Awake()
        {
            if (screenButton == null)
            {
                BlankPrefabParts.Add(this).screenButton.onClick.AddListener(OnScreenButtonClick);
                rewards.transform.SetParent(rewardPanel.transform, false);
                BlankPrefabParts.Add(rewards).starRewardPool.prefab = UIHouseDecorFilterView.CellPrefab<UIText>(rewards.starRewardPool.transform, "CellPrefab").gameObject.AddComponent<UIChestInfo>().gameObject;
                starRatingPool.prefab = BlankPrefabParts.Add(UIHouseDecorFilterView.CellPrefab<UIChallengeRatingSingleView>(starRatingPool.transform, "StarPrefab")).gameObject;
            }
        }
    }
}
