/*
 * Keeps the two neighbor avatar units in line with the neighbor state, using three cases: a
 * current neighbor, only a waiting neighbor, or neither. Units are found by template id, and a
 * negative id means no such unit exists in the game.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventNeighborUpdatedGardenAIHandler : ModelEventGardenAIHandler
{
    protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
    {
        var data = (ModelEventNeighborUpdatedData)myEventData;
        // A current neighbor takes precedence over a waiting one. In this branch only missing
        // avatars are created, at their greeting placements; existing avatars keep whatever
        // dispatcher they already have.
        if (data.newNeighbor != null)
        {
            if (context.Game.GetUnitIdByTemplateId("AvatarNeighborYouUnitTemplate") < 0)
            {
                context.Ai.CreateNewAvatar("AvatarNeighborYouUnitTemplate", LoungeFloorDef.GetAvatarPlacementId(GreetingType.partyYou));
            }
            if (context.Game.GetUnitIdByTemplateId("AvatarNeighborPartnerUnitTemplate") < 0)
            {
                context.Ai.CreateNewAvatar("AvatarNeighborPartnerUnitTemplate", LoungeFloorDef.GetAvatarPlacementId(GreetingType.partyPartner));
            }
        }
        else if (data.newWaitingNeighbor != null)
        {
            // In the waiting case, a missing avatar is created with the wait dispatcher and an
            // existing one is switched to it, so both end up waiting either way.
            var unitId = context.Game.GetUnitIdByTemplateId("AvatarNeighborYouUnitTemplate");
            if (unitId < 0)
            {
                context.Ai.CreateNewAvatar("AvatarNeighborYouUnitTemplate", LoungeFloorDef.GetAvatarPlacementId(GreetingType.partyYou), "AIDispatchNeighborWait");
            }
            else
            {
                context.Game.GetUnit(unitId).ai.defaultAIDispatcher = "AIDispatchNeighborWait";
            }

            unitId = context.Game.GetUnitIdByTemplateId("AvatarNeighborPartnerUnitTemplate");
            if (unitId < 0)
            {

                context.Ai.CreateNewAvatar("AvatarNeighborPartnerUnitTemplate", LoungeFloorDef.GetAvatarPlacementId(GreetingType.partyPartner), "AIDispatchNeighborWait");
            }
            else
            {
                context.Game.GetUnit(unitId).ai.defaultAIDispatcher = "AIDispatchNeighborWait";
            }
        }
        else
        {
            // With no neighbor at all, each avatar that exists gets the instant-exit dispatcher,
            // unless it is currently running a neighbor-wait action. An avatar that is absent is
            // simply skipped.
            var meUnitId = context.Game.GetUnitIdByTemplateId("AvatarNeighborYouUnitTemplate");
            if (meUnitId >= 0)
            {
                var unit = context.Game.GetUnit(meUnitId);
                if (unit.ai.GetAIActionOfType("AIActionNeighborWait") == null)
                {
                    unit.ai.defaultAIDispatcher = "AIDispatchExitInstant";
                }

            }
            var partnerUnitId = context.Game.GetUnitIdByTemplateId("AvatarNeighborPartnerUnitTemplate");
            if (partnerUnitId >= 0)
            {
                var unit = context.Game.GetUnit(partnerUnitId);
                if (unit.ai.GetAIActionOfType("AIActionNeighborWait") == null)
                {
                    unit.ai.defaultAIDispatcher = "AIDispatchExitInstant";
                }
            }
        }
    }
}
}
