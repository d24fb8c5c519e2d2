/*
 * Runs the yard's per-frame AI and creates units. OnUpdate advances every sub-controller and then
 * each unit's own AI, while OnUpdate10FPS hands the slower tick to the dispatch core. Creating a
 * unit checks the template kind, creates the unit and enters it at a named placement point. It
 * then sets the unit's default dispatcher, registers it with the dispatch core and returns the new
 * instance id.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using System;
using System.Linq;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class YardGameAIExt
    {
        public static void FirstUpdate(YardLogicContext context) 
        {
        }

        public static void OnUpdate(YardLogicContext context, float deltaTime)
        {
            foreach (YardAISubController subController in context.Ai.aiSubControllers)
            {
                subController.OnUpdate(deltaTime);
            }
            // The keys are copied first so that units added or removed by AI updates do not
            // disturb the loop over the dictionary; a null from Get is skipped.
            long[] unitIds = context.Game.unitsManager.units.Keys.ToArray();
            foreach (long unitId in unitIds)
            {
                Unit unit = context.Game.unitsManager.Get(unitId);
                if (unit != null)
                {
                    unit.ai.OnUpdate(context, deltaTime, unit);
                }
            }
        }

        public static void OnUpdate10FPS(YardLogicContext context, float deltaTime)
        {
            context.Ai.aiDispatchCore.OnUpdate10FPS(context, deltaTime);
        }

        public static long CreateNewAvatar(YardLogicContext context, string unitTemplateId, string spawnPlacementId)
        {
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            // A missing template and a non-avatar template both throw UnityException instead of
            // creating a unit.
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewAvatar failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is AvatarUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewAvatar: " + unitTemplateId + " is not a avatar");
            }

            // Avatars get no default dispatcher.
            return CreateNewUnit(context, unitTemplateId, spawnPlacementId, null);
        }

        /// <summary>
        /// Same checks as CreateNewAvatar, but the template must be a StaffUnitTemplate; the
        /// dispatcher id may be null, as UnitsYardAISubControllerExt passes it.
        /// </summary>
        public static long CreateNewStaff(YardLogicContext context, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId)
        {
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is StaffUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff: " + unitTemplateId + " is not a staff");
            }

            return CreateNewUnit(context, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
        }
        
        static long CreateNewUnit(YardLogicContext context, 
            string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId,
            Action<Unit> postCreateUnit = null)
        {
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            Unit unit = CreateUnitAndEnterRoom(context, unitTemplate, spawnPlacementId);
            // The optional callback runs after the unit has entered the room, but before the
            // dispatcher is set and before the dispatch core accepts the unit.
            if (postCreateUnit != null)
            {
                postCreateUnit(unit);
            }

            unit.ai.defaultAIDispatcher = defaultAIDispatcherId;
            context.Ai.aiDispatchCore.AcceptUnit(context, unit);

            return unit.instanceId;
        }

        static Unit CreateUnitAndEnterRoom(YardLogicContext context, UnitTemplate unitTemplate, string spawnPlacementId)
        {
            Unit unit = context.Game.unitsManager.Create(unitTemplate.templateId, true);
            // The placement id is looked up on the YardView held by YardSubView, and the point's
            // settings are passed to UnitEnterRoom along with the AI's update frame count.
            PlacementPt spawnPlace = context.view.GetSubView<YardSubView>().YardView.GetPlacementPoint(spawnPlacementId);
            context.Game.UnitEnterRoom(context.Ai.updateFrames, unit, spawnPlace.ToPlacementSettings());

            return unit;
        }
        
        public static void Prestige(YardLogicContext context)
        {
            // Delegates to the PrestigeYardAISubController registered on the AI.
            context.Ai.GetAISubController<PrestigeYardAISubController>().Prestige();
        }
    }
}
