/*
 * Overlay for the current guided task. If its prefab lacks the parts, Awake builds them as
 * children. Opening subscribes to the game's new-task and progress events and then runs OnOpened;
 * closing removes the same two handlers, so each open needs its matching close or the handlers
 * stack up. Initialize stores the game, the view and the task before GuidedTaskOverlayController
 * runs, and every other member forwards to that controller.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The current guided task: what to do, its progress, and go or claim.
    /// </summary>
    public class GuidedTaskOverlay : UIOverlay
    {
        public UIAnchor anchorIcon;
        public UIAnchor anchorReward;
        public Animator anim;
        public UIButton button;
        public GameObject claimBackground;
        public TMP_Text descText;
        public GameObject goBackground;
        public UIProgressBar progressBar;
        public UITextInt progressText;
        public GameObject rewardPanel;
        public UIButton taskInfoButton;

        public GuidedTask GuidedTask { get; set; }
        public bool IsPlayingCompleteAnim { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// Without its prefab the overlay makes its own parts: the task's icon, text and progress, its reward, and
        /// the go/claim button (its tap runs its click) over its two backgrounds.
        /// </summary>
        void Awake()
        {
            // The button serves as the sign of a filled prefab. If it is assigned, no part is
            // built, even when other fields are still empty.
            if (button != null)
            {
                return;
            }
            anchorIcon = AddPart<UIAnchor>("AnchorIcon");
            descText = AddPart<TextMeshProUGUI>("DescText");
            progressBar = AddPart<UIProgressBar>("ProgressBar");
            progressText = AddPart<UITextInt>("ProgressText");
            // UITextInt writes into a text component, so a TextMeshProUGUI is added on the same
            // child object.
            progressText.text = progressText.gameObject.AddComponent<TextMeshProUGUI>();
            rewardPanel = AddPart<Transform>("RewardPanel").gameObject;
            anchorReward = AddPart<UIAnchor>("AnchorReward");
            // The reward anchor is moved under rewardPanel, so hiding the panel also hides the
            // anchor.
            anchorReward.transform.SetParent(rewardPanel.transform, false);
            goBackground = AddPart<Transform>("GoBackground").gameObject;
            claimBackground = AddPart<Transform>("ClaimBackground").gameObject;
            // AddPart returns the Button. The UIButton is added beside it on the same child, and
            // its onClick is wired to OnButtonClick.
            button = AddPart<Button>("Button").gameObject.AddComponent<UIButton>();
            button.onClick.AddListener(OnButtonClick);
            button.buttonText = button.gameObject.AddComponent<TextMeshProUGUI>();
            taskInfoButton = AddPart<UIButton>("TaskInfoButton");
            anim = gameObject.AddComponent<Animator>();
        }

        /// <summary>
        /// Makes a new child named partName, keeping local layout because worldPositionStays is
        /// false, and returns an existing T or adds one. A new GameObject already has a Transform,
        /// so for T = Transform the existing one is returned instead of a second being added.
        /// </summary>
        T AddPart<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.GetComponent<T>() ?? part.AddComponent<T>();
        }

        /// <summary>
        /// While open, the overlay follows the game's guided task: a new task or new progress is shown in it.
        /// </summary>
        public override void OnOpen()
        {
            // Game comes from Initialize. Opening before Initialize leaves Game null, and this
            // subscription then throws.
            Game.ModelEventNewGuidedTask += OnModelEventNewGuidedTask;
            Game.ModelEventGuidedTaskProgress += OnModelEventGuidedTaskProgress;
            // The handlers are subscribed before OnOpened, so any task event raised while it runs
            // is already caught.
            OnOpened();
        }

        public override void OnClose()
        {
            // These are the same method groups that OnOpen added, so they match and are removed.
            // Removing a handler that was never added does nothing.
            Game.ModelEventNewGuidedTask -= OnModelEventNewGuidedTask;
            Game.ModelEventGuidedTaskProgress -= OnModelEventGuidedTaskProgress;
        }

        public void Initialize(CoreGame game, CoreGameView gameView, GuidedTask guidedTask)
        {
            Game = game;
            GameView = gameView;
            GuidedTask = guidedTask;
            GuidedTaskOverlayController.Initialize(game, gameView, this, guidedTask);
        }

        public void Unload() => GuidedTaskOverlayController.Unload(Game, GameView, this);
        public void OnOpened() => GuidedTaskOverlayController.OnOpened(Game, GameView, this);
        public void OnButtonClick() => GuidedTaskOverlayController.OnButtonClick(Game, GameView, this);
        public void OnTaskInfoButtonClick() => GuidedTaskOverlayController.OnTaskInfoButtonClick(Game, GameView, this);
        /// <summary>
        /// Returns an enumerator for the caller to drive, for example as a coroutine, so the
        /// animation can span frames. Unlike the other calls, it does not pass Game.
        /// </summary>
        public IEnumerator PlayTaskCompleteAnimation(GuidedTask guidedTask) => GuidedTaskOverlayController.PlayTaskCompleteAnimation(GameView, this, guidedTask);
        public void OnModelEventNewGuidedTask(ModelEventNewGuidedTaskData eventData) => GuidedTaskOverlayController.OnModelEventNewGuidedTask(Game, GameView, this, eventData);
        public void OnModelEventGuidedTaskProgress(ModelEventGuidedTaskProgressData eventData) => GuidedTaskOverlayController.OnModelEventGuidedTaskProgress(Game, GameView, this, eventData);
    }
}
