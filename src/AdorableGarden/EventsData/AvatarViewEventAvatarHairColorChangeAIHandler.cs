/*
 * Handles a hair color change from the avatar view by passing the avatar index and def id to the
 * game's UpdateAvatarHairColor.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class AvatarViewEventAvatarHairColorChangeAIHandler : AvatarViewEventAIHandler
    {
        protected override void ExecuteInternal(AvatarLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ViewEventAvatarHairColorChangeData;
            context.Game.UpdateAvatarHairColor(eventData.avatarIndex, eventData.defId);
        }
    }
}
