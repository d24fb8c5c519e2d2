namespace Miraren.TravellersCafe.AI
{
    public partial class AIDispatchCoreGame
    {
        /// <summary>
        /// The wander dispatcher of the room with that template id, or null.
        /// </summary>
        public AIDispatchWander GetAIDispatchWanderByRoomTemplateId(string roomTemplateId) => CoreGameAIExtension.GetAIDispatchWanderByRoomTemplateId(this, roomTemplateId);
    }
}
