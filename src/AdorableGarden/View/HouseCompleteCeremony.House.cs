using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseCompleteCeremony
    {
        /// <summary>
        /// Makes the parts its prefab would hold and does not: its canvas and the camera it is seen
        /// by, the dialog's animator, the house render, the message, the reward pool, the unit info and the
        /// claim button, whose click claims.
        /// </summary>
        void Awake()
        {
            if (GetComponent<Canvas>() == null)
            {
                gameObject.AddComponent<Canvas>().worldCamera = Part<Camera>("UICamera");
            }
            dialogAnim = dialogAnim != null ? dialogAnim : Part<Animator>("DialogAnim");
            houseRender = houseRender != null ? houseRender : Part<UIHouseRender>("HouseRender");
            msgText = msgText != null ? msgText : Part<TextMeshProUGUI>("MsgText");
            rewardPool = rewardPool != null ? rewardPool : Part<UIObjectPool>("RewardPool");
            unitInfo = unitInfo != null ? unitInfo : Part<UIUnitInfo>("UnitInfo");
            Part<UnityEngine.UI.Button>("ClaimButton").onClick.AddListener(OnClaimButtonClick);
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.AddComponent<T>();
        }
    }
}
