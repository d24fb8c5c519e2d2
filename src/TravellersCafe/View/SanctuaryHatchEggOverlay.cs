/*
 * Stores the game and view, binds the hatch button to the given decor slot, and passes
 * initialization, clicks and model events for barn items and egg hatching to
 * SanctuaryHatchEggOverlayController. Every forwarder takes the decor slot id from its caller, who
 * must supply the same slot that was passed to Initialize.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The sanctuary hatchery: the egg to hatch, what hatching takes, and the hatch button.
    /// </summary>
    public partial class SanctuaryHatchEggOverlay : UIOverlay
    {
        public UIAnchor anchorEgg;
        public UIAnchor anchorInfoView;
        public TMP_Text decorSlotNameText;
        public UIObjectPool hatchCostPool;
        public TMP_Text rarityText;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string decorSlotId)
        {
            Game = game;
            GameView = gameView;
            // Listeners are cleared first, so reusing the overlay for another slot leaves a single
            // click handler bound to the newest slot id rather than one per Initialize call.
            hatchButton.onClick.RemoveAllListeners();
            hatchButton.onClick.AddListener(() => OnHatchButtonClick(decorSlotId));
            SanctuaryHatchEggOverlayController.OnInitialize(game, gameView, this, decorSlotId);
        }

        public void OnHatchButtonClick(string decorSlotId) => SanctuaryHatchEggOverlayController.OnHatchButtonClick(Game, GameView, this, decorSlotId);
        public void OnInfoButtonClick(string decorSlotId) => SanctuaryHatchEggOverlayController.OnInfoButtonClick(Game, GameView, this, decorSlotId);
        public void OnModelEventBarnItemUpdated(string decorSlotId, ModelEventBarnItemUpdatedData eventData) => SanctuaryHatchEggOverlayController.OnModelEventBarnItemUpdated(Game, GameView, this, decorSlotId, eventData);
        public void OnModelEventFairyEggHatched(string decorSlotId, ModelEventFairyEggHatchedData eventData) => SanctuaryHatchEggOverlayController.OnModelEventFairyEggHatched(Game, GameView, this, decorSlotId, eventData);
    }
}
