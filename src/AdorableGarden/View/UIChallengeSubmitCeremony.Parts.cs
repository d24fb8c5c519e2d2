using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeSubmitCeremony
    {
        /// <summary>
        /// A blank prefab has no parts: the challenge info, the avatar's dialog animator, the house
        /// render, the message, the waiting and success panels, and the reward panel with its reward
        /// pool and claim button (its click closes the ceremony).
        /// </summary>
        void Awake()
        {
            challengeInfo = challengeInfo != null ? challengeInfo : GardenView.Part<UIChallengeInfo>(transform, "ChallengeInfo");
            dialogAnim = dialogAnim != null ? dialogAnim : gameObject.AddComponent<Animator>();
            houseRender = houseRender != null ? houseRender : GardenView.Part<UIHouseRender>(transform, "HouseRender");
            msgText = msgText != null ? msgText : GardenView.Part<TextMeshProUGUI>(transform, "MsgText");
            waitingPanel = waitingPanel != null ? waitingPanel : GardenView.Part<Transform>(transform, "WaitingPanel").gameObject;
            successPanel = successPanel != null ? successPanel : GardenView.Part<Transform>(transform, "SuccessPanel").gameObject;
            if (rewardPanel == null)
            {
                rewardPanel = GardenView.Part<Transform>(transform, "RewardPanel").gameObject;
                GardenView.Part<Button>(rewardPanel.transform, "ClaimButton").onClick.AddListener(OnClaimButtonClick);
            }
            rewardPool = rewardPool != null ? rewardPool : GardenView.Part<UIObjectPool>(rewardPanel.transform, "RewardPool");
        }
    }
}
