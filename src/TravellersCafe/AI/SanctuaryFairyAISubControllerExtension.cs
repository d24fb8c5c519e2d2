/*
 * Keeps the sanctuary fence decor slot's fairy alert in step with game state, and spawns fairies
 * into the sanctuary room under AI control. OnUpdateFourFPS works out whether an alert is wanted
 * and sets or clears the slot's state. IsFairyAlertCached then answers from that stored state
 * without scanning again. CreateFairy resolves the fairy's unit data, creates the unit at the
 * room's spawn point, registers an AIUnit for it by instance id and hands it to the fairy AI.
 */
using UnityEngine;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    public static class SanctuaryFairyAISubControllerExtension
    {
        public static void OnUpdate(GameLogicContext context,
        SanctuaryFairyAISubController controller,
        float deltaTime)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            DecorSlot slot = context.game.GetDecorSlot(settings.sanctuaryFenceDecorSlotId);

            if (slot.decorSlotState is DecorSlotStateFairyAlert alert && alert.isClicked)
            {

            }
        }

        public static void OnUpdateFourFPS(SanctuaryFairyAISubController subController, GameLogicContext context)
        {
            // Logic to reuslt to the alert icon from adding to sanctury room.
            CoreGameSettings settings = CoreGameSettings.GetSettings();

            // A locked sanctuary returns before the scan, so any alert already on the slot stays
            // as it is.
            if (!context.game.IsRoomUnlocked(settings.sanctuaryRoomId))
            { // No alert if sanctury is not unlocked yet.
                return;
            }

            // If there are shards on fairies,
            // or fairies that can be unlocked
            // trigger alert.
            bool alert = false;

            // Only fairy ids holding shards are checked: an owned fairy raises the alert if it can
            // be upgraded, and a missing one if it can be unlocked. The first match ends the loop.
            foreach (var fairyInfo in context.game.fairyManager.shards)
            {
                string fairyId = fairyInfo.Key;
                Fairy fairy = context.game.fairyManager.GetFairy(fairyId);

                if (fairy != null)
                {
                    if (context.game.IsCanUpgradeFairy(fairy.fairyId))
                    {
                        alert = true;
                        break;
                    }
                }
                else
                {
                    // No fairy available yet, but there are shards.
                    if (context.game.IsCanUnlockFairy(fairyId))
                    {
                        alert = true;
                        break;
                    }
                }
            }

            // Update sanctury decor slot state when needed.
            DecorSlot slot = context.game.GetDecorSlot(settings.sanctuaryFenceDecorSlotId);

            // The slot is written only when it must change, so repeated ticks do not replace an
            // existing state. With no alert, any non-null state is cleared, whatever its type.
            if (alert && slot.decorSlotState == null)
            {
                // Add alert.
                slot.SetDecorSlotState(new DecorSlotStateFairyAlert());
            }
            else if (!alert && slot.decorSlotState != null)
            {
                // Remove alert.
                slot.SetDecorSlotState(null);
            }
        }

        public static bool IsFairyAlertCached(CoreGame game)
        {
            // Check if there is alert icon for sanctury.
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            DecorSlot slot = game.GetDecorSlot(settings.sanctuaryFenceDecorSlotId);

            // This is a type test, so a slot holding some other kind of state reports false.
            if (slot.decorSlotState is DecorSlotStateFairyAlert)
            {
                return true;
            }

            return false;
        }

        public static void CreateFairy(SanctuaryFairyAISubController subController,
        GameLogicContext context,
        string fairyId)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();

            Room room = context.game.GetRoomByTemplateId(settings.sanctuaryRoomId);

            // The `as` cast gives null for an id whose unit data is not fairy data, and that case
            // throws before any unit is created.
            FairyUnitData fairyInfo = UnitData.GetUnitById(fairyId) as FairyUnitData;
            if (fairyInfo == null)
            {
                throw new UnityException("[SanctuaryAIFairySubController].CreateFairy Not FairyUnitData: " + fairyId);
            }

            Unit unitData = context.game.unitsManager.Create(fairyInfo.templateId);

            // Get placement position.
            context.view.GetPlacementPointById("SancutaryFairySpawn");

            Vector2 createPos = room.GetPlacementPosById.Invoke("SancutaryFairySpawn");

            room.UnitEnterRoom(unitData, null);
            unitData.UpdatePos(createPos);

            AIUnit unitAI = new AIUnit(unitData);
            // The unit is registered here before AcceptUnit is called.
            context.ai.unitInstanceToAiUnit.Add(unitData.instanceId, unitAI);

            // Accept it.
            context.ai.aiFairy.AcceptUnit(context, unitAI);
        }
    }
}
