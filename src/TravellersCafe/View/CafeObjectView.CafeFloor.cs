using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public partial class CafeObjectView
    {
        /// <summary>
        /// The room view this object stands in.
        /// </summary>
        public RoomView ParentRoomView => GetComponentInParent<RoomView>();

        /// <summary>
        /// The model object shown: a unit view's unit, else the decor slot of this instance id.
        /// </summary>
        public TemplateObject TemplateObject => this is UnitView unitView
            ? unitView.unit
            : GetComponentInParent<CoreGameScene>()?.game?.GetDecorSlot(instanceId);
    }
}
