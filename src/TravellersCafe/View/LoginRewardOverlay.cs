using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The login reward calendar: one day view a reward, the next claimable one highlighted.
    /// </summary>
    public class LoginRewardOverlay : UIOverlay
    {
        public UIAnchor[] anchorDayViews;
        public GameObject closeButtonPanel;
        public Animator prequelAnim;
        public Transform prequelFlyTrans;
        public GameObject prequelPanel;
        public TMP_Text prequelText;
        public TMP_Text timerText;

        public string LoginRewardId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        void Awake()
        {
            BlankPrefabParts.Add(this);
        }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            LoginRewardOverlayController.OnInitialize(game, gameView, this);
        }

        public void OnUpdate() => LoginRewardOverlayController.OnUpdate(Game, GameView, this);
        public void OnUnload() => LoginRewardOverlayController.OnUnload(this);
        public void OnAnimEvent(string eventName) => LoginRewardOverlayController.OnAnimEvent(Game, GameView, this, eventName);
        public void OnModelEventLoginRewardClaimed(ModelEventLoginRewardClaimedData eventData) => LoginRewardOverlayController.OnModelEventLoginRewardClaimed(Game, GameView, this, eventData);
    }
}
