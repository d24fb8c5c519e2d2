using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using System.Linq;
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

        /// <summary>
        /// A blank prefab has no parts: one day view anchor a day of the longest calendar, and the rest, are made here.
        /// </summary>
        void Awake()
        {
            if (anchorDayViews == null)
            {
                anchorDayViews = new UIAnchor[LoginRewardData.GetAll().Max(data => data.items.Length)];
                for (int i = 0; i < anchorDayViews.Length; i++)
                {
                    anchorDayViews[i] = new GameObject("AnchorDayView" + i, typeof(RectTransform)).AddComponent<UIAnchor>();
                    anchorDayViews[i].transform.SetParent(transform, false);
                }
            }
            BlankPrefabParts.Add(this);
        }

        /// <summary>
        /// While open, the overlay shows each claim the game makes.
        /// </summary>
        public override void OnOpen()
        {
            Game.ModelEventLoginRewardClaimed += OnModelEventLoginRewardClaimed;
        }

        public override void OnClose()
        {
            Game.ModelEventLoginRewardClaimed -= OnModelEventLoginRewardClaimed;
        }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            LoginRewardOverlayController.OnInitialize(game, gameView, this);
        }

        void Update()
        {
            if (Game == null)
            {
                return;
            }
            OnUpdate();
        }

        public void OnUpdate() => LoginRewardOverlayController.OnUpdate(Game, GameView, this);
        public void OnUnload() => LoginRewardOverlayController.OnUnload(this);
        public void OnAnimEvent(string eventName) => LoginRewardOverlayController.OnAnimEvent(Game, GameView, this, eventName);
        public void OnModelEventLoginRewardClaimed(ModelEventLoginRewardClaimedData eventData) => LoginRewardOverlayController.OnModelEventLoginRewardClaimed(Game, GameView, this, eventData);
    }
}
