using Miraren.TravellersCafe.Core;
using Miraren.UI;

namespace Miraren.TravellersCafe.View.LiveEvent.Gacha.Lantern
{
    /// <summary>
    /// A collected lantern: its reward count, and accepting a multiplied reward for a cost or declining.
    /// </summary>
    public class LiveEventLanternCollectOverlay : UIOverlay
    {
        public UIChest uiCost;
        public UITextInt collectedCountText;
        public UIAnchor anchorLantern;
        public UIButton acceptButton;
        public UIButton rejectButton;

        public CoreGame Game { get; set; }
        public CoreGameView GameView { get; set; }
        public LootData.Chest Cost { get; set; }
        public System.Action AcceptedCallback { get; set; }
        public System.Action RejectedCallback { get; set; }

        /// <summary>
        /// A blank prefab has no parts: they are made here (the accept button's own, and the named parts a letter's
        /// overlay fills), the accept button accepts and the reject button declines; its close button is hidden: the
        /// lantern pays by its answer (a close alone left the lantern unpaid and the cafe's locks taken).
        /// </summary>
        void Awake()
        {
            JoinCloseButton();
            CloseButton.gameObject.SetActive(false);
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).acceptButton);
            gameObject.AddComponent<ObjectData>();
            acceptButton.onClick.AddListener(OnAcceptButtonClick);
            rejectButton.onClick.AddListener(OnRejectButtonClick);
        }

        public void OnAcceptButtonClick() => LiveEventLanternCollectOverlayController.OnAcceptButtonClick(Game, GameView, this);
        public void OnRejectButtonClick() => LiveEventLanternCollectOverlayController.OnRejectButtonClick(Game, GameView, this);
    }
}
