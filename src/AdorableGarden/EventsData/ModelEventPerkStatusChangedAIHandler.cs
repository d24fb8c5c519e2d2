/*
 * Applies a perk's effect to the game when its status changes to InUse; any other status is
 * ignored. Perks whose template is a SharedPerkTemplate go to a method with an empty body. Every
 * other perk, including an id with no template, is looked up as a room perk and applied according
 * to its specType.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventPerkStatusChangedAIHandler : ModelEventAIHandler
{
    protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
    {
        var perkStatusEvent = eventData as ModelEventPerkStatusChangedData;
        if (perkStatusEvent.newStatus != PerkStatus.InUse)
        {
            return;
        }

        PerkTemplate template = PerkTemplate.GetTemplateById(perkStatusEvent.perkId);
        // A null template fails this test and so falls through to the room-perk path.
        if (template != null && template is SharedPerkTemplate)
        {
            ExecuteInternalSharedPerkTemplate(context, perkStatusEvent);
        }
        else
        {
            ExecuteInternalRoomPerk(context, perkStatusEvent);
        }
    }

    private void ExecuteInternalSharedPerkTemplate(GameLogicContext context, ModelEventPerkStatusChangedData eventData)
    {

    }

    private void ExecuteInternalRoomPerk(GameLogicContext context, ModelEventPerkStatusChangedData eventData)
    {
        // The perk definition comes from the current room's template at the current garden level.
        var roomTemplate = RoomTemplate.GetRoomTemplateById(context.game.room.templateId);
        PerkDef curPerkDef = roomTemplate.GetPerkDefById(eventData.perkId, context.game.gardenLvl);

        CoreGame game = context.game;
        var perk = curPerkDef.perk;
        switch (curPerkDef.perk.specType)
        {
            // The multiplier compounds. For example, a mul of 1 with a dropCount of 2 becomes 2,
            // and a second such event makes it 4. Here dropType names the crop set, which is
            // created if it does not exist yet.
            case SpecType.CropHarvestSpdMulPct:
                CropSet cropSet = game.cropManager.AddOrGetCropSet(perk.dropType);
                cropSet.harvestSpdMul.mul *= perk.dropCount;
                break;
            case SpecType.CropValueMulPct:
                CropSet cropSet2 = game.cropManager.AddOrGetCropSet(perk.dropType);
                cropSet2.valueMul.mul *= perk.dropCount;
                break;
            case SpecType.TableUnlockPreset:
                // For this type, dropType holds a placement id, which is turned into a table set
                // index.
                var tableIndex = roomTemplate.GetTableSetIndexByPlacementId(perk.dropType);
                //  we cant unlockTableSet before it's awake, so have to force view update, and set Staffs
                CoreGameExt.UnlockTableSet(game, tableIndex, game.isInitialized ? DecorStatus.InUse : DecorStatus.InUseNeedViewUpdate);
                break;
            case SpecType.RoomStaffUnique:
                // The staff to spawn is the converted perk at the stored selection index; its
                // dropType is the staff type.
                Perk gardenPerk = game.gardenPerksManager.GetPerk(eventData.perkId);
                var perks = gardenPerk.GetVar<LootChest[]>("convertedPerks");
                var selection = gardenPerk.GetVar<int>("convertedPerkSelection");
                var dropType = perks[selection].dropType;
                CoreGameExt.SpawnStaffUnique(game, dropType);
                break;
            // Any specType not listed above throws.
            default:
                throw new UnityEngine.UnityException("[ModelEventPerksStatusChangedAIHandler].ExecuteInternalRoomPerk Unhandled type: " + curPerkDef.perk.specType);
        }
    }
}
}
