using Miraren.Account;
using Miraren.AdorableGarden.EventsData;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeVoteView
    {
        /// <summary>
        /// A blank prefab has no parts: the loading panel, the voting panel with the challenge info,
        /// the two house widgets (their buttons' clicks vote for their house), the vote reward, the
        /// vote count pool and text, and the screen button (its click skips the reveal).
        /// </summary>
        void Awake()
        {
            loadingPanel = loadingPanel != null ? loadingPanel : GardenView.Part<Transform>(transform, "LoadingPanel").gameObject;
            votingPanel = votingPanel != null ? votingPanel : GardenView.Part<Transform>(transform, "VotingPanel").gameObject;
            challengeInfo = challengeInfo != null ? challengeInfo : GardenView.Part<UIChallengeInfo>(votingPanel.transform, "ChallengeInfo");
            if (houseWidget1 == null)
            {
                houseWidget1 = GardenView.Part<UIChallengeVoteHouseWidget>(votingPanel.transform, "HouseWidget1");
                houseWidget1.button.onClick.AddListener(OnHouseButton1Click);
            }
            if (houseWidget2 == null)
            {
                houseWidget2 = GardenView.Part<UIChallengeVoteHouseWidget>(votingPanel.transform, "HouseWidget2");
                houseWidget2.button.onClick.AddListener(OnHouseButton2Click);
            }
            voteReward = voteReward != null ? voteReward : GardenView.Part<UIChestInfo>(votingPanel.transform, "VoteReward");
            voteCountPool = voteCountPool != null ? voteCountPool : GardenView.Part<UIObjectPool>(votingPanel.transform, "VoteCountPool");
            voteCountText = voteCountText != null ? voteCountText : GardenView.Part<TextMeshProUGUI>(votingPanel.transform, "VoteCountText");
            if (screenButton == null)
            {
                screenButton = GardenView.Part<Button>(transform, "ScreenButton");
                screenButton.onClick.AddListener(OnScreenButtonPress);
                screenButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// While open, the view hears the player's challenge record: the houses the server offers
        /// for voting, kept in the player's aux record, are shown once they come; a vote's thanks
        /// claimed closes it.
        /// </summary>
        public override void OnOpen()
        {
            game.ModelEventAuxChallengeHouseUpdated -= OnModelEventAuxChallengeHouseUpdated;
            game.ModelEventAuxChallengeHouseUpdated += OnModelEventAuxChallengeHouseUpdated;
            game.ModelEventAuxChallengeVoteSubmitted -= OnModelEventAuxChallengeVoteSubmitted;
            game.ModelEventAuxChallengeVoteSubmitted += OnModelEventAuxChallengeVoteSubmitted;
        }

        public override void OnClose()
        {
            game.ModelEventAuxChallengeHouseUpdated -= OnModelEventAuxChallengeHouseUpdated;
            game.ModelEventAuxChallengeVoteSubmitted -= OnModelEventAuxChallengeVoteSubmitted;
        }

        void OnModelEventAuxChallengeHouseUpdated(ModelEventAuxChallengeHouseUpdatedData eventData)
        {
            ChallengeHouseVoteOption[] options = MetaManager.instance.GetSubManager<PlayerAuxSubManager>().GetDbPlayerAux()?.playerAuxData?.options;
            if (VoteOptions == null && options != null)
            {
                SetVoteOptions(options);
            }
        }
    }

    public partial class UIChallengeVoteHouseWidget
    {
        /// <summary>
        /// A blank prefab has no parts: its button, animator, house render and rating.
        /// </summary>
        void Awake()
        {
            if (button == null)
            {
                button = GardenView.Part<UIButton>(transform, "Button");
                button.gameObject.AddComponent<Button>();
            }
            anim = anim != null ? anim : gameObject.AddComponent<Animator>();
            houseRndr = houseRndr != null ? houseRndr : GardenView.Part<UIHouseRender>(transform, "HouseRndr");
            rating = rating != null ? rating : GardenView.Part<UIChallengeInfoRating>(transform, "Rating");
        }
    }
}
