using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The cafe's staff: aiStaff walks each hired staff member to its post and keeps it there.
    /// </summary>
    public partial class CoreGameAI
    {
        public AIDispatchStaff aiStaff = new AIDispatchStaff();

        /// <summary>
        /// Puts a unit of the hired staff template into the room at placementId and hands it to aiStaff.
        /// Returns the new unit's instance id.
        /// </summary>
        public long CreateNewStaff(string roomId, string staffTemplateId, string placementId)
        {
            Unit unit = context.game.CreateUnit(staffTemplateId);
            context.game.GetRoomByTemplateId(roomId).UnitEnterRoom(unit, placementId);
            AIUnit aiUnit = new AIUnit(unit);
            unitInstanceToAiUnit.Add(unit.instanceId, aiUnit);
            aiStaff.AcceptUnit(context, aiUnit);
            return unit.instanceId;
        }
    }
}
