using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The daily streak screen: the streak day and its gold profit, the week of stamped days, and
    /// the choice to continue, start over or repair a broken streak (UIDailyStreakViewExt).
    /// </summary>
    public class UIDailyStreakView : UIOverlay
    {
        public UIAnchor anchorResourceList;
        public GameObject advancePanel;
        public GameObject breakPanel;
        public Image bgImage;
        public Image patternImage;
        public Image goldProfitArrowImage;
        public Image goldProfitHeaderBgImage;
        public TMP_Text streakLabelText;
        public TMP_Text streakDayText;
        public GameObject streakDayStrike;
        public TMP_Text oldGoldProfitText;
        public TMP_Text newGoldProfitText;
        public DailyStreakCellView[] weekCells;
        public Transform calendarBounceTarget;
        public ParticleSystem calendarIdleParticles;
        public AnimSimple heroBeatAnim;
        public UIObjectPool streakVfxPool;
        public UIButton continueButton;
        public UIButton startOverButton;
        public UIButton repairButton;
        public TMP_Text repairCostText;
        public UIButton useChargeButton;
        public DailyStreakRepairChargesView repairChargesView;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the continue, start-over, repair and
        /// use-charge buttons running their clicks.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).continueButton.onClick.AddListener(OnContinueButtonClick);
            startOverButton.onClick.AddListener(OnStartOverButtonClick);
            repairButton.onClick.AddListener(OnRepairButtonClick);
            useChargeButton.onClick.AddListener(OnUseChargeButtonClick);
        }

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ((GardenGame)game).ModelEventDailyStreakChanged += OnModelEventDailyStreakChanged;
            UIDailyStreakViewExt.Initialize(game, gameView, this);
        }

        public override void OnOpen() => UIDailyStreakViewExt.OnOpen(game, gameView, this);

        /// <summary>
        /// Closed, the screen no longer hears the streak's changes.
        /// </summary>
        public override void OnClose() => ((GardenGame)game).ModelEventDailyStreakChanged -= OnModelEventDailyStreakChanged;

        public void OnContinueButtonClick() => UIDailyStreakViewExt.OnContinueButtonClick(game, gameView, this);

        public void OnStartOverButtonClick() => UIDailyStreakViewExt.OnStartOverButtonClick(game, gameView, this);

        public void OnRepairButtonClick() => UIDailyStreakViewExt.OnRepairButtonClick(game, gameView, this);

        public void OnUseChargeButtonClick() => UIDailyStreakViewExt.OnUseChargeButtonClick(game, gameView, this);

        public void OnModelEventDailyStreakChanged(ModelEventDailyStreakChangedData eventData) => UIDailyStreakViewExt.OnModelEventDailyStreakChanged(game, gameView, this, eventData);
    }
}
