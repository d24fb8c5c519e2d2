/*
 * Runs a HUD button for gear and outfits with an alert marker. It is a plain MonoBehaviour holding
 * its own UIButton rather than deriving from HeadsUpDisplayButton. OnInitialize subscribes to
 * gear-added, outfit-shard and outfit-level events, then passes setup to GearHudButtonExt. The
 * click and all three events go to that same Ext class.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that opens the gear (or outfit) screen, with an alert while an outfit can level
    /// up.
    /// </summary>
    public class GearHudButton : MonoBehaviour
    {
        public UIButton button;
        public UIAnchor anchorAlert;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Each event is removed and then added again, so calling OnInitialize more than once
            // never stacks duplicate handlers.
            game.ModelEventGearAdded -= OnModelEventGearAdded;
            game.ModelEventGearAdded += OnModelEventGearAdded;
            game.ModelEventOutfitShardCountChanged -= OnModelEventOutfitShardCountChanged;
            game.ModelEventOutfitShardCountChanged += OnModelEventOutfitShardCountChanged;
            // Outfit level changes and shard count changes are both watched. Either of them can
            // change whether an outfit can level up.
            game.ModelEventOutfitLvl -= OnModelEventOutfitLvl;
            game.ModelEventOutfitLvl += OnModelEventOutfitLvl;
            GearHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => GearHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventGearAdded(ModelEventGearAddedData eventData) => GearHudButtonExt.OnModelEventGearAdded(game, gameView, this, eventData);
        public void OnModelEventOutfitShardCountChanged(ModelEventOutfitShardCountChangedData eventData) => GearHudButtonExt.OnModelEventOutfitShardCountChanged(game, gameView, this, eventData);
        public void OnModelEventOutfitLvl(ModelEventOutfitLvlData eventData) => GearHudButtonExt.OnModelEventOutfitLvl(game, gameView, this, eventData);
    }
}
