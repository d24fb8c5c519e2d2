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

        bool isBlankPrefab;

        /// <summary>
        /// A blank prefab has no parts: one day view anchor a day of the longest calendar, and the rest, are made here, the
        /// close button inside its panel, as the prefab holds it (shown once nothing is left to claim).
        /// </summary>
        void Awake()
        {
            if (anchorDayViews == null)
            {
                isBlankPrefab = true;
                anchorDayViews = new UIAnchor[LoginRewardData.GetAll().Max(data => data.items.Length)];
                for (int i = 0; i < anchorDayViews.Length; i++)
                {
                    anchorDayViews[i] = new GameObject("AnchorDayView" + i, typeof(RectTransform)).AddComponent<UIAnchor>();
                    anchorDayViews[i].transform.SetParent(transform, false);
                }
            }
            BlankPrefabParts.Add(this);
            if (isBlankPrefab)
            {
                JoinCloseButton();
                CloseButton.transform.SetParent(closeButtonPanel.transform, false);
            }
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
            // The blank prefab's prequel plays no clip: its events (the reward's flight onto its day, then its end) fire
            // as it is shown.
            if (isBlankPrefab && prequelAnim.GetBool("Display"))
            {
                prequelAnim.ResetTrigger("Display");
                OnAnimEvent("PrequelFlyStart");
                OnAnimEvent("PrequelDone");
            }
            OnUpdate();
        }

        public void OnUpdate() => LoginRewardOverlayController.OnUpdate(Game, GameView, this);
        public void OnUnload() => LoginRewardOverlayController.OnUnload(this);
        public void OnAnimEvent(string eventName) => LoginRewardOverlayController.OnAnimEvent(Game, GameView, this, eventName);
        public void OnModelEventLoginRewardClaimed(ModelEventLoginRewardClaimedData eventData) => LoginRewardOverlayController.OnModelEventLoginRewardClaimed(Game, GameView, this, eventData);
    }
}
