/*
 * Handles a skin color change from the avatar view by passing the avatar index and def id to the
 * game's UpdateAvatarSkinColor.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class AvatarViewEventAvatarSkinColorChangeAIHandler : AvatarViewEventAIHandler
    {
        protected override void ExecuteInternal(AvatarLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ViewEventAvatarSkinColorChangeData;
            context.Game.UpdateAvatarSkinColor(eventData.avatarIndex, eventData.defId);
        }
    }
}
