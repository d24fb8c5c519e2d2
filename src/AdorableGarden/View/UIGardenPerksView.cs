using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The manual perks overlay: a grid of perks to buy; on closing, the camera frames a floor
    /// whose perk levelled up meanwhile.
    /// </summary>
    public partial class UIGardenPerksView : UIOverlay
    {
        public UIGardenPerksScroller scroller;
        /// <summary>
        /// Floors whose perks levelled up while the view was open.
        /// </summary>
        public List<string> PerkLvledUpFloorIds;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            game.ModelEventFloorPerkLvlUp -= OnModelEventFloorPerkLvlUp;
            game.ModelEventFloorPerkLvlUp += OnModelEventFloorPerkLvlUp;
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            UIGardenPerksViewExt.Initialize(game, gameView, this);
        }

        public override void OnClose()
        {
            game.ModelEventFloorPerkLvlUp -= OnModelEventFloorPerkLvlUp;
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            UIGardenPerksViewExt.OnClose(game, gameView, this);
        }

        void OnModelEventFloorPerkLvlUp(ModelEventFloorPerkLvlUpData eventData) => UIGardenPerksViewExt.OnModelEventFloorPerkLvlUp(game, gameView, this, eventData);
        void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIGardenPerksViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
