/*
 * Builds every AI action type and gives each one an instance id from one shared static counter.
 * Every method pre-increments the counter and hands the new value to the action's constructor, so
 * any two actions made here get different ids. The rest of each method's arguments go to the
 * constructor unchanged. Some constructors take the id first and others take it last, so it is
 * placed to match each one.
 */
using Pathfinding;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    public static class AIActionFactory
    {
        /// <summary>
        /// The counter is shared by all action types and starts at zero, so the first action
        /// created gets id 1, the second gets 2, and so on. Nothing here resets it, and nothing
        /// guards it against concurrent calls.
        /// </summary>
        static long lastInstanceId;

        public static AIActionExit CreateAIActionExit()
        {
            // The counter is pre-incremented, so the new value is used. If the counter reads 5,
            // this action gets id 6 and the counter is left at 6.
            return new AIActionExit(++lastInstanceId);
        }
        
        public static AIActionFindPath CreateAIActionFindPath(Vector2 roomFrom, Vector2 roomTo)
        {
            return new AIActionFindPath(roomFrom, roomTo, ++lastInstanceId);
        }
        
        public static AIActionHarvesting CreateAIActionHarvesting(string cropTemplateId, float harvestSec)
        {
            return new AIActionHarvesting(cropTemplateId, harvestSec, ++lastInstanceId);
        }
        
        public static AIActionHarvestHoney CreateAIActionHarvestHoney(float harvestSec)
        {
            return new AIActionHarvestHoney(harvestSec, ++lastInstanceId);
        }
        
        public static AIActionDropHoney CreateAIActionDropHoney(string itemBoxId)
        {
            return new AIActionDropHoney(itemBoxId, ++lastInstanceId);
        }

        public static AIActionHibernate CreateAIActionHibernate()
        {
            return new AIActionHibernate(++lastInstanceId);
        }

        /// <summary>
        /// The path is passed in already computed, for example one produced by AIActionFindPath.
        /// This method starts no pathfinding of its own.
        /// </summary>
        public static AIActionMove CreateAIActionMove(Vector2 roomFrom, Vector2 roomTo, Path path)
        {
            return new AIActionMove(roomFrom, roomTo, path, ++lastInstanceId);
        }
        
        /// <summary>
        /// This takes the same arguments as CreateAIActionMove but builds the separate
        /// AIActionMoveIL type.
        /// </summary>
        public static AIActionMoveIL CreateAIActionMoveIL(Vector2 roomFrom, Vector2 roomTo, Path path)
        {
            return new AIActionMoveIL(roomFrom, roomTo, path, ++lastInstanceId);
        }
        
        public static AIActionOrdering CreateAIActionOrdering(long targetGuestInstanceId, float orderSec)
        {
            return new AIActionOrdering(targetGuestInstanceId, orderSec, ++lastInstanceId);
        }
        
        public static AIActionServeOrder CreateAIActionServeOrder(long targetGuestInstanceId)
        {
            return new AIActionServeOrder(targetGuestInstanceId, ++lastInstanceId);
        }
        
        public static AIActionServeTipPile CreateAIActionServeTipPile(string cropTemplateId)
        {
            return new AIActionServeTipPile(cropTemplateId, ++lastInstanceId);
        }

        public static AIActionSnapTo CreateAIActionSnapTo(Vector2 roomPos)
        {
            return new AIActionSnapTo(roomPos, ++lastInstanceId);
        }

        public static AIActionFaceDirection CreateAIActionFaceDirection(bool isLeft)
        {
            return new AIActionFaceDirection(isLeft, ++lastInstanceId);
        }

        public static AIActionWait CreateAIActionWait(float sec)
        {
            return new AIActionWait(sec, ++lastInstanceId);
        }

        /// <summary>
        /// If the caller gives no duration, -1 is passed through to the constructor.
        /// </summary>
        public static AIActionNeighborWait CreateAIActionNeighborWait(float duration = -1)
        {
            return new AIActionNeighborWait(duration, ++lastInstanceId);
        }

        public static AIActionWaitForCrop CreateAIActionWaitForCrop(List<CropOrder> cropOrders)
        {
            return new AIActionWaitForCrop(cropOrders, ++lastInstanceId);
        }

        public static AIActionWaitToOrder CreateAIActionWaitToOrder()
        {
            return new AIActionWaitToOrder(++lastInstanceId);
        }

        public static AIActionInvestorEntering CreateAIActionInvestorEntering()
        {
            return new AIActionInvestorEntering(++lastInstanceId);
        }
        
        public static AIActionInvestorExiting CreateAIActionInvestorExiting()
        {
            return new AIActionInvestorExiting(++lastInstanceId);
        }
        
        public static AIActionInvestorReward CreateAIActionInvestorReward()
        {
            return new AIActionInvestorReward(++lastInstanceId);
        }

        public static AIActionFestMiniGame CreateAIActionFestMiniGame()
        {
            return new AIActionFestMiniGame(++lastInstanceId);
        }
        
        public static AIActionPetMiniGame CreateAIActionPetMiniGame()
        {
            return new AIActionPetMiniGame(++lastInstanceId);
        }

        public static AIActionBoostHarvestSpd CreateAiActionBoostHarvestSpd()
        {
            return new AIActionBoostHarvestSpd(++lastInstanceId);
        }

        public static AIActionBoostMvSpd CreateAiActionBoostMvSpd()
        {
            return new AIActionBoostMvSpd(++lastInstanceId);
        }

        public static AIActionEnterConnector CreateAIActionEnterConnector(int fromFloorIndex, int toFloorIndex)
        {
            // This is one of four connector and flying methods. Each takes the floor indices in
            // the order from and then to, while the id goes first in the constructor call.
            return new AIActionEnterConnector(++lastInstanceId, fromFloorIndex, toFloorIndex);
        }

        public static AIActionExitConnector CreateAIActionExitConnector(int fromFloorIndex, int toFloorIndex)
        {
            return new AIActionExitConnector(++lastInstanceId, fromFloorIndex, toFloorIndex);
        }

        public static AIActionStartFlying CreateAIActionStartFlying(int fromFloorIndex, int toFloorIndex)
        {
            return new AIActionStartFlying(++lastInstanceId, fromFloorIndex, toFloorIndex);
        }

        public static AIActionStopFlying CreateAIActionStopFlying(int fromFloorIndex, int toFloorIndex)
        {
            return new AIActionStopFlying(++lastInstanceId, fromFloorIndex, toFloorIndex);
        }

        public static AIActionStory CreateAIActionStory()
        {
            return new AIActionStory(++lastInstanceId);
        }

        /// <summary>
        /// The waitUntil value is passed through untouched, and the id goes ahead of it in the
        /// constructor call.
        /// </summary>
        public static AIActionBattlePassGuestWaitForCD CreateAIActionBattlePassGuestWaitForCD(long waitUntil)
        {
            return new AIActionBattlePassGuestWaitForCD(++lastInstanceId, waitUntil);
        }

        public static AIActionBattlePassGuestWaitForClick CreateAIActionBattlePassGuestWaitForClick()
        {
            return new AIActionBattlePassGuestWaitForClick(++lastInstanceId);
        }

        public static AIActionDecorShopGuestWait CreateAIActionDecorShopGuestWait()
        {
            return new AIActionDecorShopGuestWait(++lastInstanceId);
        }
        
        public static AIActionPetWait CreateAIActionPetWait(float sec, long ownerUnitId, Vector2 ownerTgtPos)
        {
            return new AIActionPetWait(sec, ownerUnitId, ownerTgtPos, ++lastInstanceId);
        }

        /// <summary>
        /// The owner unit id and both positions are passed to the constructor in the order given,
        /// with the id appended last.
        /// </summary>
        public static AIActionTrackUnit CreateAIActionTrackUnit(long ownerUnitId, Vector2 startPos, Vector2 startRestPos)
        {
            return new AIActionTrackUnit(ownerUnitId, startPos, startRestPos, ++lastInstanceId);
        }
    }
}
