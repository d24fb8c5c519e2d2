using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class DecorSlotView
    {
        /// <summary>
        /// The room the slot stands in.
        /// </summary>
        public RoomView RoomView { get; set; }

        /// <summary>
        /// The yard view's entry: places the slot in its room.
        /// </summary>
        public void Initialize(YardGame game, YardGameView gameView, RoomView roomView, string decorSlotId, PlacementSettings placementSettings)
        {
            RoomView = roomView;
            Initialize(game, gameView, decorSlotId, placementSettings);
        }
    }
}
