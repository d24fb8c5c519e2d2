using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Dresses an avatar unit's sprite (UnitViewCtrlAvatarHandler) and redresses a slot when the
    /// avatar's gear or outfit there changes.
    /// </summary>
    public class UnitViewCtrlAvatar : UnitViewCtrl
    {
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Starts following the game's gear and outfit changes.
        /// </summary>
        public void Subscribe(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            game.ModelEventGearEquipped -= OnModelEventGearEquipped;
            game.ModelEventGearEquipped += OnModelEventGearEquipped;
            game.ModelEventOutfitEquipped -= OnModelEventOutfitEquipped;
            game.ModelEventOutfitEquipped += OnModelEventOutfitEquipped;
        }

        void OnDestroy()
        {
            if (game != null)
            {
                game.ModelEventGearEquipped -= OnModelEventGearEquipped;
                game.ModelEventOutfitEquipped -= OnModelEventOutfitEquipped;
            }
        }

        public void OnModelEventGearEquipped(ModelEventGearEquippedData eventData) => UnitViewCtrlAvatarHandler.OnModelEventGearEquipped(game, gameView, this, eventData);
        public void OnModelEventOutfitEquipped(ModelEventOutfitEquippedData eventData) => UnitViewCtrlAvatarHandler.OnModelEventOutfitEquipped(game, gameView, this, eventData);
    }

    /// <summary>
    /// A tappable icon and vfx over a neighbour avatar waiting to be invited
    /// (UnitViewCtrlNeighborWaitHandler).
    /// </summary>
    public class UnitViewCtrlNeighborWait : UnitViewCtrlClickableVfx
    {
    }

    /// <summary>
    /// A tappable icon and vfx over a story unit waiting for the player to start its story
    /// (UnitViewCtrlStoryWaitForClickHandler).
    /// </summary>
    public class UnitViewCtrlStoryWaitForClick : UnitViewCtrlClickableVfx
    {
    }
}
