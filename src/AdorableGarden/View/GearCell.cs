/*
 * Holds one gear id for a grid cell: Initialize stores the game, view and id before GearCellExt
 * sets the cell up, and Refresh reuses those stored fields.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One gear piece or blueprint in a gear grid; a click reports its gear id.
    /// </summary>
    public class GearCell : EnhancedGridCell
    {
        public UIButton button;
        public UIGearInfo gearInfoCell;
        public long GearId;
        public Action<long> onClick;
        protected GardenGame game;
        protected GardenGameView gameView;

        public virtual void Initialize(GardenGame game, GardenGameView gameView, long gearId)
        {
            this.game = game;
            this.gameView = gameView;
            GearId = gearId;
            GearCellExt.Initialize(game, gameView, this, gearId);
        }

        public override void Refresh() => GearCellExt.Refresh(game, gameView, this);

        public void OnButtonClick()
        {
            // The id reported is the one last given to Initialize; with no onClick set, a click
            // does nothing.
            onClick?.Invoke(GearId);
        }
    }
}
