/*
 * Runs the overlay where the player picks a gardener for a floor. Initialize records the floor id,
 * subscribes to the floor's staff-choice changes, and hands the choices to
 * GardenerLootChoiceSelectViewExt. Rerolls and choice-change events go to the same Ext class, and
 * OnClose drops the subscription. The pick itself is reported through onSelected.
 */
using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The gardeners offered for a floor; picking one reports (choice, cost) through onSelected, and
    /// an ad rerolls the offer.
    /// </summary>
    public partial class GardenerLootChoiceSelectView : UIOverlay
    {
        public LootChoiceView[] lootChoiceViews;
        public UICostButton rerollButton;
        /// <summary>
        /// FloorId is set before the Ext call and kept on the view, so the choice-changed handler
        /// can tell whether an event is about this floor.
        /// </summary>
        public string FloorId;
        /// <summary>
        /// onSelected takes two ints, the chosen option and its cost. Callers assign it, and it is
        /// not reset here.
        /// </summary>
        public Action<int, int> onSelected;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string floorId, LootChoice[] choices)
        {
            this.game = game;
            this.gameView = gameView;
            FloorId = floorId;
            // Removing before adding keeps a reopened or re-initialized view at a single
            // subscription.
            game.ModelEventFloorStaffChoicesChanged -= OnModelEventFloorStaffChoicesChanged;
            game.ModelEventFloorStaffChoicesChanged += OnModelEventFloorStaffChoicesChanged;
            GardenerLootChoiceSelectViewExt.Initialize(game, gameView, this, floorId, choices);
        }

        public override void OnClose()
        {
            // Unsubscribing on close stops a closed overlay from reacting to later choice changes.
            // It also stops the game's event from keeping a reference to the view.
            game.ModelEventFloorStaffChoicesChanged -= OnModelEventFloorStaffChoicesChanged;
        }

        public void OnRerollButtonClick() => GardenerLootChoiceSelectViewExt.OnRerollButtonClick(game, gameView, this);
        public void OnModelEventFloorStaffChoicesChanged(ModelEventFloorStaffChoicesChangedData eventData) => GardenerLootChoiceSelectViewExt.OnModelEventFloorStaffChoicesChanged(game, gameView, this, eventData);
    }
}
