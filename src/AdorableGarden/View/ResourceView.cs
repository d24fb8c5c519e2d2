/*
 * Ties one resource counter to a game. Initialize drops any earlier subscription, stores the game
 * and view, listens for resource updates and lets ResourceViewExt set up the display. Later
 * updates and spec type changes go through the same Ext. Unload must run before the view is reused
 * or discarded, or the old game keeps calling it.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows the player's count of one resource; ResourceViewExt holds its logic.
    /// </summary>
    public partial class ResourceView : MonoBehaviour
    {
        public SpecType specType;
        public UIResourceInfo resourceInfo;
        public ResourceMultiplierView multView;
        public LootFlyUpReceiver lootFlyUpReceiver;
        BaseGame game;
        BaseGameView gameView;

        public virtual void Initialize(BaseGame game, BaseGameView gameView)
        {
            // Unsubscribes from the previous game first, so calling Initialize again never leaves
            // two handlers attached to the old or new game.
            Unload();
            this.game = game;
            this.gameView = gameView;
            // A null game is allowed: nothing is subscribed, but the Ext still initializes with
            // the null.
            if (game != null)
                game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            ResourceViewExt.OnInitialize(game, gameView, this);
        }

        public void SetSpecType(SpecType specType) => ResourceViewExt.SetSpecType(game, gameView, this, specType);

        public void Unload()
        {
            if (game != null)
                game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
        }

        void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => ResourceViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
