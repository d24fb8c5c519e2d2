using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The end of the star alpaca's game: the rewards found of all there were.
    /// </summary>
    public class SpecialGuestStarAlpacaEndGameOverlay : UIOverlay
    {
        public UIButton closeButton;
        public SpecialGuestStarAlpacaItemPreviews itemPreviews;
        public TMP_Text speechText;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        bool isBlankPrefab;

        /// <summary>
        /// A blank prefab has no parts: they are made here, and its close button closes it. Its reveal plays no clip, so
        /// the close button, which the clip's event shows, shows as it opens.
        /// </summary>
        void Awake()
        {
            isBlankPrefab = closeButton == null;
            BlankPrefabParts.Add(this);
            closeButton.onClick.AddListener(OnCloseButtonClick);
        }

        public override void OnOpen()
        {
            if (isBlankPrefab)
            {
                AnimTriggerIsCanClose();
            }
        }

        public void Initialize(CoreGame game, CoreGameView gameView, List<LootData.Chest> foundRewards, int totalRewardCount)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestStarAlpacaEndGameOverlayController.OnInitialize(game, gameView, this, foundRewards, totalRewardCount);
        }

        public override void OnClose() => RunOnCloseOneTimeCallbacks();

        public void OnUnload() => SpecialGuestStarAlpacaEndGameOverlayController.OnUnload(Game, GameView, this);
        public void AnimTriggerIsCanClose() => SpecialGuestStarAlpacaEndGameOverlayController.AnimTriggerIsCanClose(Game, GameView, this);
    }
}
