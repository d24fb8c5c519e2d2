using Miraren.TravellersCafe.Core;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows a reward the star alpaca's game found, to collect.
    /// </summary>
    public class SpecialGuestStarAlpacaCollectItemOverlay : UIOverlay
    {
        public UIAnchor anchorChest;
        public UIButton closeButton;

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

        public void Initialize(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView, LootData.Chest item, int itemIndex)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestStarAlpacaCollectItemOverlayController.OnInitialize(game, gameView, this, buttonView, item, itemIndex);
        }

        public void OnUnload(SpecialGuestStarAlpacaButtonView buttonView, LootData.Chest item, int itemIndex) => SpecialGuestStarAlpacaCollectItemOverlayController.OnUnload(Game, GameView, this, buttonView, item, itemIndex);
        public void AnimTriggerIsCanClose() => SpecialGuestStarAlpacaCollectItemOverlayController.AnimTriggerIsCanClose(Game, GameView, this);
        public void OnClose(SpecialGuestStarAlpacaButtonView buttonView, LootData.Chest item, int itemIndex) => SpecialGuestStarAlpacaCollectItemOverlayController.OnClose(Game, GameView, this, buttonView, item, itemIndex);
    }
}
