using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseChallengeView
    {
        /// <summary>
        /// A blank prefab has no parts: the anchors of the event header and of the design view.
        /// </summary>
        void Awake()
        {
            anchorChallengeEventView = anchorChallengeEventView != null ? anchorChallengeEventView : GardenView.Part<UIAnchor>(transform, "AnchorChallengeEventView");
            anchorChallengeDesignView = anchorChallengeDesignView != null ? anchorChallengeDesignView : GardenView.Part<UIAnchor>(transform, "AnchorChallengeDesignView");
        }
    }

    public partial class UIChallengeEventView
    {
        /// <summary>
        /// A blank prefab has no parts: the canvas group it fades and the anchors of its widgets
        /// (empty, loading, enter, draw and vote start).
        /// </summary>
        void Awake()
        {
            canvasGroup = canvasGroup != null ? canvasGroup : gameObject.AddComponent<CanvasGroup>();
            anchorEmpty = anchorEmpty != null ? anchorEmpty : GardenView.Part<UIAnchor>(transform, "AnchorEmpty");
            anchorLoading = anchorLoading != null ? anchorLoading : GardenView.Part<UIAnchor>(transform, "AnchorLoading");
            anchorEnterWidget = anchorEnterWidget != null ? anchorEnterWidget : GardenView.Part<UIAnchor>(transform, "AnchorEnterWidget");
            anchorGachaWidget = anchorGachaWidget != null ? anchorGachaWidget : GardenView.Part<UIAnchor>(transform, "AnchorGachaWidget");
            anchorVoteStartWidget = anchorVoteStartWidget != null ? anchorVoteStartWidget : GardenView.Part<UIAnchor>(transform, "AnchorVoteStartWidget");
        }
    }

    public partial class UIChallengeEnterWidget
    {
        /// <summary>
        /// A blank prefab has no parts: the challenge info with its rewards (the complete reward and the star
        /// tiers' pool, which copies a blank reward with its chest and rating text, as the result view's rewards),
        /// the enter panel with its button (its click enters) and rating, and the vote panel.
        /// </summary>
        void Awake()
        {
            if (challengeInfo == null)
            {
                challengeInfo = GardenView.Part<UIChallengeInfo>(transform, "ChallengeInfo");
                UIChallengeInfoRewards rewards = BlankPrefabParts.Add(GardenView.Part<UIChallengeInfoRewards>(challengeInfo.transform, "Rewards"));
                rewards.starRewardPool.prefab = UIHouseDecorFilterView.CellPrefab<UIText>(rewards.starRewardPool.transform, "CellPrefab").gameObject.AddComponent<UIChestInfo>().gameObject;
            }
            enterPanel = enterPanel != null ? enterPanel : GardenView.Part<Transform>(transform, "EnterPanel").gameObject;
            enterButton = enterButton != null ? enterButton : GardenView.Part<Button>(enterPanel.transform, "EnterButton");
            enterButton.onClick.AddListener(OnEnterButtonClick);
            ratingText = ratingText != null ? ratingText : GardenView.Part<TextMeshProUGUI>(enterPanel.transform, "RatingText");
            votePanel = votePanel != null ? votePanel : GardenView.Part<Transform>(transform, "VotePanel").gameObject;
        }
    }

    public partial class UIChallengeVoteStartWidget
    {
        /// <summary>
        /// A blank prefab has no parts: the reward panel (its reward), the vote panel (its vote
        /// button's click starts the vote) and the timer panel (its text).
        /// </summary>
        void Awake()
        {
            rewardPanel = rewardPanel != null ? rewardPanel : GardenView.Part<Transform>(transform, "RewardPanel").gameObject;
            uiReward = uiReward != null ? uiReward : GardenView.Part<UIChestInfo>(rewardPanel.transform, "UIReward");
            if (votePanel == null)
            {
                votePanel = GardenView.Part<Transform>(transform, "VotePanel").gameObject;
                GardenView.Part<Button>(votePanel.transform, "VoteButton").onClick.AddListener(OnVoteButtonClick);
            }
            timerPanel = timerPanel != null ? timerPanel : GardenView.Part<Transform>(transform, "TimerPanel").gameObject;
            timerText = timerText != null ? timerText : GardenView.Part<TextMeshProUGUI>(timerPanel.transform, "TimerText");
        }
    }
}
