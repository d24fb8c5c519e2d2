/*
 * Handles a hair change from the avatar view by passing the event's avatar index and hair def id
 * to the game's UpdateAvatarHair.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class AvatarViewEventAvatarHairChangeAIHandler : AvatarViewEventAIHandler
    {
        protected override void ExecuteInternal(AvatarLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ViewEventAvatarHairChangeData;
            context.Game.UpdateAvatarHair(eventData.avatarIndex, eventData.defId);
        }
    }
}
