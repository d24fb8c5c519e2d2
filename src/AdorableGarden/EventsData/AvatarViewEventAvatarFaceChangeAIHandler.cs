/*
 * Handles a face change from the avatar view by passing the event's avatar index and face def id
 * to the game's UpdateAvatarFace.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class AvatarViewEventAvatarFaceChangeAIHandler : AvatarViewEventAIHandler
    {
        protected override void ExecuteInternal(AvatarLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ViewEventAvatarFaceChangeData;
            context.Game.UpdateAvatarFace(eventData.avatarIndex, eventData.defId);
        }
    }
}
