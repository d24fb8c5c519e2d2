/*
 * Helpers for garden dispatchers that decide, from a found path, how a unit crosses between
 * floors. A path through connector point nodes is handed to the connector dispatcher nearest those
 * two points, after the unit's default dispatcher is pointed back at this one. A unit able to fly
 * instead gets take-off, move and landing actions appended to its queue.
 */
using Pathfinding;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public abstract class AIDispatchGarden : AIDispatch
    {
        public AIDispatchGarden(string dispatcherId, AIDispatch next) : base(dispatcherId, next)
        {
        }

        /// <summary>
        /// Returns the indexes of the first two PointNode entries in the path, or -1 for any not
        /// found. For example, node types grid, grid, point, point, grid give 2 and 3, and a path
        /// with a single point node gives that index and -1.
        /// </summary>
        protected void FindConnectorIndexes(Path path, out int firstIndex, out int secondIndex)
        {
            firstIndex = -1;
            secondIndex = -1;
            if(path == null)
            {
                return;
            }
            
            for(int i = 0; i < path.path.Count; ++i)
            {
                if (path.path[i] is PointNode)
                {
                    if (firstIndex < 0)
                    {
                        firstIndex = i;
                    }
                    else
                    {
                        secondIndex = i;
                        return;
                    }
                }
            }
        }

        protected bool AssignToConnectorDispatch(LogicContext context, AIActionFindPath aiActionPath , Unit unit)
        {
            if(aiActionPath == null)
            {
                return false;
            }

            Path path = aiActionPath.path;
            FindConnectorIndexes(path, out int connectorIndex1, out int connectorIndex2);
            // Both connector ends must be found; otherwise nothing is changed and the caller gets
            // false.
            if(connectorIndex1 < 0 || connectorIndex2 < 0)
            {
                return false;
            }

            // The two node positions are cast to Vector3 for the nearest-connector lookup in the
            // garden dispatch core.
            Vector3 pos1 = (Vector3) path.path[connectorIndex1].position;
            Vector3 pos2 = (Vector3)path.path[connectorIndex2].position;

            AIDispatchUseConnector useConnectorDispatch = (context.ai.GetAiDispatchCore() as AIDispatchCoreGarden).GetNearestConnectorDispatch(pos1, pos2);
            unit.ai.defaultAIDispatcher = this.dispatcherId; //reset default state so that they can skip certain states if they need
            useConnectorDispatch.AcceptUnit(context, unit);
            return true;
        }

        /// <summary>
        /// A unit that can fly skips walking and connectors: it takes off, flies the found path
        /// to its goal on toFloorIndex and lands there. False, with nothing queued, for a unit
        /// that walks.
        /// </summary>
        protected bool AssignToFly(LogicContext context, AIActionFindPath aiActionPath, Unit unit, int toFloorIndex)
        {
            if (aiActionPath == null || !Template.UnitTemplate.GetUnitById(unit.templateId).IsCanUnitFly())
            {
                return false;
            }
            GardenGame game = ((GardenLogicContext)context).Game;
            // The source floor index comes from the floor the unit is on now, looked up through
            // the garden template.
            int fromFloorIndex = Template.GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetFloorIndex(game.GetFloorIdByUnitId(unit.instanceId));
            // Appended after whatever is already queued, in order: take off, follow the path,
            // land.
            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStartFlying(fromFloorIndex, toFloorIndex));
            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(aiActionPath.roomFrom, aiActionPath.roomTo, aiActionPath.path));
            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStopFlying(fromFloorIndex, toFloorIndex));
            return true;
        }
    }
}
