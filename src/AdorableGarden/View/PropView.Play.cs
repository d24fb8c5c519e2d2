/*
 * Adds a floor reference to PropView and an Initialize overload that records the floor before
 * running the main Initialize.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class PropView
    {
        /// <summary>
        /// The floor the prop stands on.
        /// </summary>
        public FloorView FloorView;

        public void Initialize(GardenGame game, GardenGameView gameView, FloorView floorView, bool isDisplay)
        {
            // The floor is set first, so it is already stored when the main Initialize hands off
            // to PropViewExt.
            FloorView = floorView;
            Initialize(game, gameView, isDisplay);
        }
    }
}
