using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One day of the login reward calendar: its reward and whether it is claimed, claimable or to come.
    /// </summary>
    public class LoginRewardDayView : MonoBehaviour
    {
        public SkyAssetSpriteRenderer bgRenderer;
        public UIButton claimButton;
        public SkyAssetSprite claimableBgSprite;
        public Color claimableDayBgColor;
        public GameObject claimablePanel;
        public SkyAssetSprite claimedBgSprite;
        public Color claimedDayBgColor;
        public GameObject claimedIcon;
        public Image dayBgImage;
        public TMP_Text dayText;
        public UIChest uiChest;
        public SkyAssetSprite unclaimedBgSprite;
        public Color unclaimedDayBgColor;

        public string LoginRewardId { get; set; }
        public int RewardIndex { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: they are made here (the animator, the claimed icon's animation), and the claim
        /// button runs its click handler as the prefab wires it.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            gameObject.AddComponent<Animator>();
            claimedIcon.AddComponent<AnimSimple>();
            claimButton.GetComponent<Button>().onClick.AddListener(OnClaimButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, string loginRewardId, int rewardIndex)
        {
            Game = game;
            GameView = gameView;
            LoginRewardDayViewController.OnInitialize(game, gameView, this, loginRewardId, rewardIndex);
        }

        public void SetClaimable() => LoginRewardDayViewController.SetClaimable(Game, GameView, this);
        public void PrepClaimedAnim() => LoginRewardDayViewController.PrepClaimedAnim(Game, GameView, this);
        public void PlayClaimedAnim() => LoginRewardDayViewController.PlayClaimedAnim(Game, GameView, this);
        public void OnClaimButtonClick() => LoginRewardDayViewController.OnClaimButtonClick(Game, GameView, this);
    }
}
