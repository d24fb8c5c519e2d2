/*
 * Runs the chef staff as a cook-then-rest cycle. While dishes are left, the chef walks to the food
 * truck and each dish cooked there is sped up. Once the count runs out, the chef wanders the cafe
 * until a cooldown passes. The dish count and the cooldown end are stored on the Staff record
 * under the keys below, while the current phase is kept in the state field of this buff.
 * OnBuffUpdate checks the cooldown, then picks init, resting or cooking. OnBuffPreGetCookTime
 * spends dishes and starts the rest when the last one is used, and DoneResting refills the count.
 */
using System;
using I2.Loc;
using Pathfinding;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffChef : BuffStaffWithRest
    {
        public int cookSpeed = 50;
        public int[] numDishes = {6, 6, 6, 7, 7, 7, 8, 8, 8, 9, 9, 9, 10, 10, 10, 11, 11, 11, 12, 12, 12};
        public int[] restSec = InitSkillStats(210, -3);

        private const string KEY_DISHES_LEFT = "BuffChef.dishesLeft";
        private const string KEY_CD_UNIX = "BuffChef.cdUnix";

        private const string PLACEMENT_ENTER = "CafeChefTruckEnter";
        private const string PLACEMENT_COOK = "CafeChefCooking";

        /// <summary>
        /// Phase is null until init, then Initialized, Cooking, CookingInTruck or Rest. Only
        /// CookingInTruck lets a dish be spent and sped up.
        /// </summary>
        private string state;
        
        public BuffChef()
        {
            this.des = ScriptLocalization.Staff_Chef.BuffDes;
            this.desKeyToNames = this.InitAbilityDesKeyNames(new object[]
            {
                "_X1", "cookSpeed", DynamicTooltip.ValueMode.Percent, "_Y1", "numDishes", "_Z1", "restSec",
            });
        }

        /// <summary>
        /// Refills the dishes to the level's count and moves the cooldown to now plus twice the
        /// rest time, so OnBuffUpdate stops calling this until then. If that time passes while
        /// dishes remain, the count is refilled again.
        /// </summary>
        public override void DoneResting(GameLogicContext context, long ownerInstanceId)
        {
            CoreGame game = context.game;
            Unit ownerUnit = game.GetUnitByInstanceId(ownerInstanceId);
            Staff staffOwner = game.staffManager.Get(ownerUnit.templateId);
            int numDishesToCook = GetNumDishesToCook(game, staffOwner.lvl);
            staffOwner.SetDataValue(KEY_DISHES_LEFT, numDishesToCook);
            float restSec = GetRestSec(game, staffOwner.lvl);
            staffOwner.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec * 2f).ToUnixTimeSeconds());
        }

        public override SkyNum OnBuffPreGetCookTime(GameLogicContext context, long unitInstanceId, SkyNum curCookTime)
        {
            Unit ownerUnit = context.game.GetUnitByInstanceId(unitInstanceId);
            Staff staffOwner = context.game.staffManager.Get(ownerUnit.templateId);

            int numDishesToCook = GetNumDishesToCook(context.game, staffOwner.lvl);
            // A missing key counts as a full batch.
            int dishesLeft = staffOwner.GetDataValue(KEY_DISHES_LEFT, numDishesToCook);
            if (dishesLeft <= 0)
            {
                return curCookTime; // cooldown - do nothing
            }

            // Dishes are spent only after the chef has snapped into place at the truck, so cooking
            // anywhere else keeps the normal time.
            if (this.state != "CookingInTruck")
            {
                return curCookTime;
            }
            
            dishesLeft--;
            // Spending the last dish starts the rest. The cooldown is set to now plus one rest
            // time, and OnBuffUpdate routes to resting until it passes.
            if (dishesLeft <= 0)
            {
                float restSec = GetRestSec(context.game, staffOwner.lvl);
                staffOwner.SetDataValue(KEY_CD_UNIX, ServerTimeSubManager.serverTimeUtc.AddSeconds(restSec).ToUnixTimeSeconds());
            }

            staffOwner.SetDataValue(KEY_DISHES_LEFT, dishesLeft);
            // With cookSpeed 50 the time is divided by SkyNumUtil.Percent(150).
            curCookTime /= SkyNumUtil.Percent(100 + cookSpeed);
            return curCookTime;
        }

        public override void OnBuffUnlockSkin(GameLogicContext context, long unitInstanceId, string skinId)
        {
            var skinData = SkinData.GetSkinDataById(skinId);
            if (skinData == null || skinData.staffTemplateId != "ChefStaffUnitData" || skinData.rarity != SkinData.Rarity.Rare)
            {
                return;
            }
            Unit ownerUnit = context.game.GetUnitByInstanceId(unitInstanceId);
            Staff staffOwner = context.game.staffManager.Get(ownerUnit.templateId);
            // no effect
        }

        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            Unit ownerUnit = context.game.GetUnitByInstanceId(unitInstanceId);
            Staff staffOwner = context.game.staffManager.Get(ownerUnit.templateId);
            int numDishesToCook = GetNumDishesToCook(context.game, staffOwner.lvl);
            // The cooldown key defaults to 0, which is the Unix epoch, so the first update calls
            // DoneResting and fills the dishes.
            if (DateTimeOffset.FromUnixTimeSeconds(staffOwner.GetDataValue(KEY_CD_UNIX, 0L)) <= ServerTimeSubManager.serverTimeUtc)
            {
                DoneResting(context, unitInstanceId);
            }

            Unit staffUnit = context.game.GetUnitByTemplateId(staffOwner.staffId);
            AIUnit staffAiUnit = context.ai.GetAIUnit(staffUnit.instanceId);
            // Read after the possible DoneResting so a refill takes effect in this same update.
            int dishesLeft = staffOwner.GetDataValue(KEY_DISHES_LEFT, numDishesToCook);

            // Nothing below runs until the staff dispatcher reports this unit's AI as set up.
            if (!((AIDispatchStaff) context.ai.aiStaff).IsInitComplete(staffAiUnit))
            {
                return;
            }
            if (this.state == null)
            {
                this.OnBuffUpdateInit(context, deltaTime, staffUnit, staffAiUnit);
            }
            else if (dishesLeft <= 0)
            {
                this.OnBuffUpdateResting(context, deltaTime, staffUnit, staffAiUnit);
            }
            else
            {
                this.OnBuffUpdateCooking(context, deltaTime, staffUnit, staffAiUnit);
            }
        }

        private float GetRestSec(CoreGame game, int ownerLvl)
        {
            int baseValue = GetStatsByLvl(this.restSec, ownerLvl);
            SkyNum bonus = game.CountStaffBonus("ChefStaffUnitData", SpecType.Staff_Chef_Param1, null) + 1;
            // Rest time is the level's base times one plus the chef bonus. A base of 200 s with a
            // 0.2 bonus gives 240 s.
            return (float) (double) (baseValue * bonus);
        }

        private int GetNumDishesToCook(CoreGame game, int ownerLvl)
        {
            int baseValue = GetStatsByLvl(this.numDishes, ownerLvl);
            SkyNum bonus = game.CountStaffBonus("ChefStaffUnitData", SpecType.Staff_Chef_Param2, null) + 1;
            // Dish count is the level's base times one plus the bonus, rounded. A base of 6 with a
            // 0.5 bonus gives 9.
            return (baseValue * bonus).RoundToInt();
        }

        private void OnBuffUpdateInit(GameLogicContext context, float deltaTime, Unit staffUnit, AIUnit staffAiUnit)
        {
            int numActions = staffAiUnit.GetNumAIActions();
            // An empty queue, or one holding only a wait, is replaced by a switch to the Default
            // layer plus a 0.5 s wait. State becomes Initialized only on a later update, once that
            // queue reports completed.
            if (numActions <= 0 || (numActions == 1 && staffAiUnit.GetAIActionByIndex(0) is AIActionWait))
            {
                staffAiUnit.ClearAiAction();
                staffAiUnit.AddAiAction(new AIActionSwitchLayer("Default", 0));
                staffAiUnit.AddAiAction(new AIActionWait(0.5f));
                return;
            }
            if (staffAiUnit.IsActionsCompleted())
            {
                this.state = "Initialized";
                return;
            }
        }
        
        private void OnBuffUpdateCooking(GameLogicContext context, float deltaTime, Unit staffUnit, AIUnit staffAiUnit)
        {
            string cafeRoomId = CoreGameSettings.GetSettings().cafeRoomId;
            // Coming from any other phase drops the old queue, so the truck trip is built fresh.
            if (this.state != "Cooking" && this.state != "CookingInTruck")
            {
                staffAiUnit.ClearAiAction();
                this.state = "Cooking";
            }
            var dispatcherCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;

            // While actions remain, the only check is whether the snap has completed. That marks
            // arrival at the truck and switches to CookingInTruck, which enables the cook speedup.
            if (staffAiUnit.GetNumAIActions() > 0)
            {
                int indexOf = staffAiUnit.GetAIActionIndexByType<AIActionSnap>();
                var opSnap = staffAiUnit.GetAIActionByIndex(indexOf) as AIActionSnap;
                if (opSnap != null && opSnap.status == AIActionStatus.Completed)
                {
                    state = "CookingInTruck";
                }
                return;
            }

            // With an empty queue, build the trip: walk from the chef's spot to the truck
            // entrance, pause briefly, snap into place, set the layer, then add a wait of -1.
            staffAiUnit.ClearAiAction();
            
            
            RoomView roomViewCafe = context.view.GetSubView<RoomsSubView>()?.GetRoomViewByUnit(staffUnit);
            RoomView roomViewTruck = context.view.GetRoomViewByPlacementId(PLACEMENT_ENTER);
            PlacementPoint placementTruck = roomViewTruck.GetPlacementPoint(PLACEMENT_ENTER);
            staffAiUnit.AddAiAction(dispatcherCoreGame.GenerateMoveActions(
                roomViewCafe.RoomToWorldPosition(staffUnit.pos), placementTruck.GetPositionInWorldSpace(),
                staffUnit.GetMoveSpeed(), context.view));
            staffAiUnit.AddAiAction(new AIActionWait(context.game.Random.Range(0.25f, 0.33f)));

            DecorSlot decorSlot = context.game.GetDecorSlot(CoreGameSettings.GetSettings().cafeTruckDecorSlotId);
            // Without a player decor in the truck slot, the chef snaps to the entrance on the
            // Default layer, order 0. With one, the chef snaps to the cooking point on the
            // Background layer, order 2.
            bool noDecor = decorSlot == null || decorSlot.curDecorId == null;
            DecorData decorData = noDecor ? null : DecorData.GetDecorById(decorSlot.curDecorId);
            if (noDecor || decorData == null || decorData.isForPlayer == false)
            {
                staffAiUnit.AddAiAction(new AIActionSnap(placementTruck.GetPositionInRoomSpace()));
                staffAiUnit.AddAiAction(new AIActionSwitchLayer("Default", 0));
            }
            else
            {
                PlacementPoint placementCook = roomViewTruck.GetPlacementPoint(PLACEMENT_COOK);
                staffAiUnit.AddAiAction(new AIActionSnap(placementCook.GetPositionInRoomSpace()));
                staffAiUnit.AddAiAction(new AIActionSwitchLayer("Background", 2));
            }
            staffAiUnit.AddAiAction(new AIActionWait(-1));
        }
        
        private void OnBuffUpdateResting(GameLogicContext context, float deltaTime, Unit staffUnit, AIUnit staffAiUnit)
        {
            string cafeRoomId = CoreGameSettings.GetSettings().cafeRoomId;
            // if we started resting
            bool justStartedResting = false;
            // Entering Rest clears the cooking queue and marks this as the first rest leg.
            if (this.state != "Rest")
            {
                staffAiUnit.ClearAiAction();
                this.state = "Rest";
                justStartedResting = true;
            }
            var dispatcherCoreGame = context.ai.aiCoreGame as AIDispatchCoreGame;
            var aiCaptainDispatchWander = GetAIDispatchWanderByRoomTemplateId(dispatcherCoreGame, cafeRoomId);

            // A new leg is built only when the queue is empty or all its actions are completed.
            if (staffAiUnit.GetNumAIActions() > 0 && !staffAiUnit.IsActionsCompleted())
            {
                return;
            }
    
            staffAiUnit.ClearAiAction();
            Vector2 toPositionInWorldSpace;
            // The first leg snaps the chef back to the truck entrance on the Default layer and
            // walks from there. Later legs walk from where the chef stands.
            if (justStartedResting)
            {
                RoomView roomViewTruck = context.view.GetRoomViewByPlacementId(PLACEMENT_ENTER);
                PlacementPoint placementTruck = roomViewTruck.GetPlacementPoint(PLACEMENT_ENTER);
                staffAiUnit.AddAiAction(new AIActionSnap(placementTruck.GetPositionInRoomSpace()));
                staffAiUnit.AddAiAction(new AIActionSwitchLayer("Default", 0));
                staffAiUnit.AddAiAction(new AIActionWait(context.game.Random.Range(0.3f, 0.5f)));    
                toPositionInWorldSpace = placementTruck.GetPositionInWorldSpace();
            }
            else
            {
                RoomView roomViewCafe = context.view.GetSubView<RoomsSubView>()?.GetRoomViewByUnit(staffUnit);
                toPositionInWorldSpace = roomViewCafe.RoomToWorldPosition(staffUnit.pos);
            }
            // Each leg ends at a random eligible node from the cafe room's wander dispatcher, then
            // idles for 8 to 12 s.
            GraphNode nextNode = aiCaptainDispatchWander.GetRandomEligibleNode(context.view, context.game) as GraphNode;
            staffAiUnit.AddAiAction(aiCaptainDispatchWander.GenerateMoveActions(
                toPositionInWorldSpace, (Vector3) nextNode.position,
                staffUnit.GetMoveSpeed(), context.view));
            staffAiUnit.AddAiAction(new AIActionWait(context.game.Random.Range(8f, 12f)));
        }
    }
}
