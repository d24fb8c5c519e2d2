/*
 * Drives one craft queue slot of a decor slot's maker. Initialize stores the game, view, decor
 * slot id and slot index, then hands off to CraftItemSlotViewController. The 10 FPS update and the
 * item, speed-up, collect and add-slot taps go to that controller too, along with this view.
 * CraftEndAt, CraftItemId and CraftState are settable properties stored on the view itself.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One queue slot of a sanctuary maker: empty, queued, crafting (with its timer) or crafted, or locked for a cost.
    /// </summary>
    public partial class CraftItemSlotView : MonoBehaviour
    {
        public CanvasGroup canvasGroup;

        public GameObject addSlotPanel;
        public Animator anim;
        public UIButton collectButton;
        public UIProgressBar craftProgressBar;
        public UITimer craftTimer;
        public GameObject craftingPanel;
        public UIButton itemButton;
        public BarnItemInfo itemInfo;
        public UIChest uiAddSlotCost;

        public long CraftEndAt { get; set; }
        public string CraftItemId { get; set; }
        public int CraftState { get; set; }
        public string DecorSlotId { get; set; }
        public int SlotIndex { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string decorSlotId, int slotIndex, bool isInitializedBefore = false)
        {
            // The fields are set before the controller is called, so the controller and later
            // handlers can read them. isInitializedBefore defaults to false and is passed through
            // unchanged.
            Game = game;
            GameView = gameView;
            DecorSlotId = decorSlotId;
            SlotIndex = slotIndex;
            CraftItemSlotViewController.OnInitialize(game, gameView, this, decorSlotId, slotIndex, isInitializedBefore);
        }

        /// <summary>
        /// Each handler passes the Game and GameView stored by Initialize, so it depends on
        /// Initialize having run first.
        /// </summary>
        public void OnUpdate10FPS() => CraftItemSlotViewController.OnUpdate10FPS(Game, GameView, this);
        public void OnItemButtonClicked() => CraftItemSlotViewController.OnItemButtonClicked(Game, GameView, this);
        public void OnSpeedUpButtonClicked() => CraftItemSlotViewController.OnSpeedUpButtonClicked(Game, GameView, this);
        public void OnCollectButtonClicked() => CraftItemSlotViewController.OnCollectButtonClicked(Game, GameView, this);
        public void OnAddSlotButtonClicked() => CraftItemSlotViewController.OnAddSlotButtonClicked(Game, GameView, this);
    }
}
