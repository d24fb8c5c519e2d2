/*
 * Runs one cafe table for a single guest: walk to the seat, order a recipe, then either cook and
 * pay, or stomp off if the recipe is locked, and finally pass the guest to the next dispatcher.
 * The stage is not stored; each tick reads which action types the guest's list already holds and
 * appends the next block once the current actions finish. The decor slot is fetched again every
 * tick and must hold a player-usable decor before the table accepts anyone. GetCurOrderInfo reads
 * the same action list to report the current order's cook category and seconds left.
 */
using System;
using Miraren.Numeric;
using LootData;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;
using Chest = LootData.Chest;
using FullSerializer;
using Miraren.TravellersCafe.AI;
using static Miraren.TravellersCafe.AI.CafeRecipePickerAI;

namespace Miraren.TravellersCafe.AI {
    public class AIDispatchTable : AIDispatchBase {
        public string decorSlotId;
        public string seatPlacementId;
        public string pickupPlacementId;

        CafeRecipePickerAI cafeRecipePickerAI;
        /// <summary>
        /// Not serialized; it is fetched again from decorSlotId at the start of every
        /// OnUpdate10FPS.
        /// </summary>
        [fsIgnore] public DecorSlot decorSlot;

        private AIDispatchTable()
            : base(null, null) {
        }
        public AIDispatchTable(
            string dispatcherId, AIDispatch next, 
            string decorSlotId, string seatPlacementId, string pickupPlacementId, CafeRecipePickerAI cafeRecipePickerAI)
            : base(dispatcherId, next) {
            this.decorSlotId = decorSlotId; //"CafeTableDecorSlot0"
            this.seatPlacementId = seatPlacementId; //"CafeTablePlacementIn0"
            this.pickupPlacementId = pickupPlacementId; //"CafeTablePlacementOut0"
            this.cafeRecipePickerAI = cafeRecipePickerAI;
        }

        /// <summary>
        /// Returns None and -1 when the table is empty or nothing has been ordered yet, the
        /// recipe's full cookSec once an order exists, and the cook action's sec once cooking has
        /// started; for a 30 second recipe whose cook action shows 12, secRemaining is 12.
        /// </summary>
        public void GetCurOrderInfo(GameLogicContext context, out CafeRecipePickerAI.CookSecCategory category, out float secRemaining) {
            category = CookSecCategory.None;
            secRemaining = -1;

            if (unitIds.Count <= 0) {
                return;
            }

            // Only the first unit is read because the table holds at most one.
            long instanceId = unitIds[0];
            Unit unit = context.game.GetUnitByInstanceId(instanceId);
            Room room = context.game.GetRoomByUnit(unit);

            AIUnit aiUnit = context.ai.GetAIUnit(instanceId);
            int orderIndex = aiUnit.GetAIActionIndexByType<AIActionOrderFood>();
            if (orderIndex < 0) {
                return;
            }
            AIActionOrderFood orderAction = aiUnit.GetAIActionByIndex(orderIndex) as AIActionOrderFood;
            CafeRecipeData recipeData = CafeRecipeData.GetRecipeById(orderAction.recipeId);
            category = GetCategoryByCookSec(recipeData.cookSec);
            secRemaining = recipeData.cookSec;

            int cookIndex = aiUnit.GetAIActionIndexByType<AIActionCook>();
            if (cookIndex < 0) {
                return;
            }
            AIActionCook cookAction = aiUnit.GetAIActionByIndex(cookIndex) as AIActionCook;
            secRemaining = cookAction.sec;
        }

        public override bool IsMaxCapacity(GameLogicContext context) {
            // Full when occupied, when the slot or its decor is missing, or when the decor is
            // marked not for player use.
            if (unitIds.Count > 0) {
                return true;
            }

            if (decorSlot == null) {
                return true;
            }
            if (decorSlot.curDecorId == null) {
                return true;
            }
            DecorData decorData = DecorData.GetDecorById(decorSlot.curDecorId);
            if (decorData != null && !decorData.isForPlayer) {
                return true;
            }
            return false;
        }
        
        public override bool IsCanAccept(AIUnit aiUnit) {
            return !IsMaxCapacity(default(GameLogicContext)) && base.IsCanAccept(aiUnit);
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime) {
            CoreGame game = context.game;
            CoreGameAI ai = context.ai;
            CoreGameView view = context.view;
            decorSlot = game.GetDecorSlot(decorSlotId);

            for (int i = 0; i < unitIds.Count; i++) {
                long instanceId = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(instanceId);
                Room room = game.GetRoomByUnit(unit);

                AIUnit aiUnit = ai.GetAIUnit(instanceId);
                bool isActionsCompleted = aiUnit.IsActionsCompleted();

                int idx = aiUnit.GetAIActionIndexByType<AIActionOrderFood>();

                // Stage 1: a unit with no actions is sent to the seat.
                if (!aiUnit.IsHaveActions()) {
                    SetAIUnitActionsMoveToTable(context, unit, aiUnit);
                    continue;
                }
                // Stage 2: moving finished and nothing was ordered, so the unit takes the slot and
                // orders.
                if (isActionsCompleted && idx < 0) {
                    SetAIUnitActionsOrderFood(context, unit, aiUnit);
                    continue;
                }
                // Stage 3 applies only while the order is the last action; once cook or stomp
                // actions are appended, later ticks skip this branch.
                if (isActionsCompleted && idx == aiUnit.GetNumAIActions() - 1) {
                    AIActionOrderFood aiAction = aiUnit.GetAIActionByIndex(idx) as AIActionOrderFood;
                    string recipeId = aiAction.recipeId;
                    if (context.game.IsRecipeUnlocked(recipeId)) {
                        SkyNum cookingTime = GetCookTime(context, aiUnit, unit);
                        SetAIUnitActionsCook(game, view, unit, aiUnit, cookingTime, GetCookRecipeId(aiUnit));
                    } else {
                        SetAIUnitActionsStompOff(game, view, unit, aiUnit, recipeId);
                    }
                    continue;
                }

                // Stage 4: cooking is done and no pay action exists yet.
                if (isActionsCompleted && aiUnit.GetAIActionIndexByType<AIActionCook>() >= 0 && aiUnit.GetAIActionIndexByType<AIActionPay>() < 0) {
                    // cook done
                    SetAIUnitActionsPay(game, view, unit, aiUnit);
                    continue;
                }
                
                // Any other finished state, after paying or stomping off, hands the unit on and
                // removes it in place, with i stepped back.
                if (isActionsCompleted) {
                    // after Stomp/Cook/Pay
                    nextDispatcher.AcceptUnit(context, aiUnit);
                    unitIds.RemoveAt(i);
                    i--;
                    continue;
                }
            }
        }

        /// <summary>
        /// Base recipe cookSec, then the special-unit buff adjustment, then the unit's cookSecMul;
        /// a 20 second recipe with no buff change and a multiplier of 0.5 takes 10 seconds.
        /// </summary>
        private SkyNum GetCookTime(GameLogicContext context, AIUnit aiUnit, Unit unit) {
            SkyNum cookingTime = (SkyNum)CafeRecipeData.GetRecipeById(GetCookRecipeId(aiUnit)).cookSec;
            cookingTime = SpecialUnitsBuffManager.OnBuffPreCalCookTime(context, cookingTime);
            cookingTime *= unit.cookSecMul;
            return cookingTime;
        }

        /// <summary>
        /// Only called after an order action exists; otherwise the index would be negative.
        /// </summary>
        private string GetCookRecipeId(AIUnit aiUnit) {
            int idx = aiUnit.GetAIActionIndexByType<AIActionOrderFood>();
            AIActionOrderFood aiAction = aiUnit.GetAIActionByIndex(idx) as AIActionOrderFood;
            return aiAction.recipeId;
        }

        private void SetAIUnitActionsMoveToTable(GameLogicContext context, Unit unit, AIUnit aiUnit) {
            RoomView curRoomView = context.view.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);
            if (curRoomView == null) {
                SkyDebug.LogWarning("[AIDispatchTAble].OnUpdate10FPS curRoomView is null");
                return;
            }
            RoomView placementRoomView = context.view.GetRoomViewByPlacementId(seatPlacementId);
            PlacementPoint seatPlacementPt = placementRoomView.GetPlacementPoint(seatPlacementId);
            // Walks from the unit's current world position to the seat's world position.
            aiUnit.AddAiAction(GenerateMoveActions(
                curRoomView.RoomToWorldPosition(unit.pos),
                seatPlacementPt.GetPositionInWorldSpace(),
                unit.GetMoveSpeed(), context.view));
            aiUnit.AddAiAction(new AIActionWait(0.25f)); // Due to Animation overlap, we sometimes get animation sliding... at least with this gives a bit more breathing
            aiUnit.AddAiAction(new AIActionFaceDirection(seatPlacementPt.placementId)); // DumbFix: for elsa's order unique bug
        }

        private void SetAIUnitActionsOrderFood(GameLogicContext context, Unit unit, AIUnit aiUnit) {
            // A missing recipe throws, so ordering never goes ahead without one.
            string recipeId = cafeRecipePickerAI.PickRecipe(context, unit.templateId);
            if (recipeId == null) {
                throw new UnityException("Failed to find valid recipe");
            }

            // The slot is claimed before the order, with the order stamped with the current server
            // time in Unix seconds.
            aiUnit.AddAiAction(new AIActionDecorSlotSetChild(decorSlotId));
            aiUnit.AddAiAction(new AIActionOrderFood(recipeId, ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds()));
        }

        private void SetAIUnitActionsCook(CoreGame game, CoreGameView gameView, Unit unit, AIUnit aiUnit, SkyNum cookSec, string recipeId) {
            // The slot stays held while cooking and is cleared only after the cook action.
            aiUnit.AddAiAction(new AIActionCook((float)(double)cookSec, recipeId));
            aiUnit.AddAiAction(new AIActionDecorSlotClearChild(decorSlotId));
        }

        private void SetAIUnitActionsStompOff(CoreGame game, CoreGameView gameView, Unit unit, AIUnit aiUnit, string recipeId) {
            // Stomping off frees the slot first, then plays the stomp and a short wait.
            aiUnit.AddAiAction(new AIActionDecorSlotClearChild(decorSlotId));
            aiUnit.AddAiAction(new AIActionStompOff(recipeId));
            aiUnit.AddAiAction(new AIActionWait(0.5f));
        }

        private void SetAIUnitActionsPay(CoreGame game, CoreGameView gameView, Unit unit, AIUnit aiUnit) {
            int idxPickRecipeId = aiUnit.GetAIActionIndexByType<AIActionOrderFood>();
            AIActionOrderFood aiAction = aiUnit.GetAIActionByIndex(idxPickRecipeId) as AIActionOrderFood;
            CafeRecipeData recipeData = CafeRecipeData.GetRecipeById(aiAction.recipeId);
            // The whole reward is the recipe's sell price as one chest, paid at the pickup
            // placement.
            Chest sellPrice = CoreGameExtension.GetRecipeSellPrice(game, aiAction.recipeId);
            Chest[] moneyRewards = { sellPrice };

            // Pays the recipe sell price at the pickup point, as a recipe's pay (what the lanterns and extra tips look for).
            aiUnit.AddAiAction(new AIActionPay(moneyRewards, pickupPlacementId, pickupPlacementId, -1f) { prop = Item.ItemProperty.RECIPE });
        }
    }
}
