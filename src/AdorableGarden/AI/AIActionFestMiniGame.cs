/*
 * Runs one festival special guest through a click prompt, a confirm dialog and a mini game,
 * advancing at most one step per update. OnUpdate picks a handler from the type of the unit's
 * current state. Each handler either swaps in the next state, or clears the unit's state and marks
 * the action complete. The current FestivalController is fetched on every call. It builds the mini
 * game state and is told when the guest is clicked and when the dialog is answered; without one,
 * the action ends at once.
 */
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using UnityEngine;
using UnityEngine.Rendering;
using Mathf = UnityEngine.Mathf;
using Vector3 = UnityEngine.Vector3;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionFestMiniGame : AIAction
    {
        /// <summary>
        /// Outcome once the action completes. It stays -1 while running, becomes 0 when the click
        /// window lapses, 1 when the dialog is declined, or takes the positive status the mini game
        /// finished with.
        /// </summary>
        public int status = -1;

        public AIActionFestMiniGame(long instanceId) : 
            base(instanceId)
        { }
        
        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            // Checked first, so the guest's state is dropped whenever the festival ends, whatever
            // step it was in; status keeps its current value in that case.
            if (FestivalController.GetCurFestivalController(context.game) == null)
            {
                unit.SetUnitState(null);
                isCompleted = true;
                return;
            }
            
            if (unit.unitState is UnitStateFestWaitForClick)
            {
                OnUpdate_WaitForClick(context, deltaTime, unit);
            }
            else if (unit.unitState is UnitStateFestConfirmDialog)
            {
                OnUpdate_FestConfirmDialog(context, deltaTime, unit);
            }
            else if (unit.unitState is UnitStateFestMiniGame)
            {
                OnUpdate_FestMiniGame(context, deltaTime, unit);
            }
            else
            {
                // A unit with any other state, such as none on the first update, starts a click
                // window of 90. The wait handler counts it down from the next update.
                unit.SetUnitState(new UnitStateFestWaitForClick(90f));
            }
        }

        // unit.unitState = WaitForClickState
        public void OnUpdate_WaitForClick(LogicContext context, float deltaTime, Unit unit)
        {
            // Each handler re-checks the state type, so calling it while the unit is in another
            // state does nothing.
            if (!(unit.unitState is UnitStateFestWaitForClick))
                return;
            
            UnitStateFestWaitForClick unitStateFestWaitForClick = unit.unitState as UnitStateFestWaitForClick;
            if (unitStateFestWaitForClick.isClicked)
            {
                // The dialog state is stored before OnSpecialGuestClicked runs, so the unit
                // already holds it during that call.
                unit.SetUnitState(new UnitStateFestConfirmDialog());
                FestivalController.GetCurFestivalController(context.game).OnSpecialGuestClicked(context as GardenLogicContext, unit);
            }
            else
            {
                // Counted down by deltaTime: at 0.1 per update the window of 90 lasts about 900
                // updates, and the first value at or below zero ends the action as missed.
                unitStateFestWaitForClick.secLeft -= deltaTime;
                if (unitStateFestWaitForClick.secLeft <= 0)
                {
                    SpecialGuestAnalytics.Log("festival", "missed");
                    unit.SetUnitState(null);
                    isCompleted = true; 
                    status = 0;
                }
            }
        }
        
        // unit.unitState = ConfirmDialogState
        public void OnUpdate_FestConfirmDialog(LogicContext context, float deltaTime, Unit unit)
        {
            if (!(unit.unitState is UnitStateFestConfirmDialog))
                return;
            
            UnitStateFestConfirmDialog unitStateFestConfirmDialog = unit.unitState as UnitStateFestConfirmDialog;
            // A negative dialog status means no answer yet, so the action stays in this state.
            // Only 1 and 0 are acted on below.
            if (unitStateFestConfirmDialog.status < 0)
                return;
            
            if (unitStateFestConfirmDialog.status == 1) // accepted
            {
                // enter mini game state
                FestivalController festivalController = FestivalController.GetCurFestivalController(context.game);
                UnitStateFestMiniGame miniGameState = festivalController.GenerateSpecialGuestState(context as GardenLogicContext);
                // With status 0 here, OnUpdate_FestMiniGame keeps waiting until the game writes a
                // positive result.
                miniGameState.status = 0;	// need player interaction
                unit.SetUnitState(miniGameState);
                SpecialGuestAnalytics.Log("festival", "accepted");
                
                festivalController.OnSpecialGuestConfirmed(context as GardenLogicContext, unit, true);
            }
            else if (unitStateFestConfirmDialog.status == 0)
            {
                // exit
                unit.SetUnitState(null);
                this.isCompleted = true;
                // A declined dialog ends the action with status 1 before the controller is told of
                // the refusal.
                this.status = 1;
                
                FestivalController festivalController = FestivalController.GetCurFestivalController(context.game);
                SpecialGuestAnalytics.Log("festival", "skipped");
                festivalController.OnSpecialGuestConfirmed(context as GardenLogicContext, unit, false);
            }
        }
        
        // unit.unitState = FestMiniGame
        public void OnUpdate_FestMiniGame(LogicContext context, float deltaTime, Unit unit)
        {
            if (!(unit.unitState is UnitStateFestMiniGame))
                return;
            
            UnitStateFestMiniGame unitStatePetTrainer = unit.unitState as UnitStateFestMiniGame;
            if (unitStatePetTrainer.status == 0)    // mini game in progress
                return;
            
            // The result is copied into status so a reader of the finished action gets the mini
            // game's outcome. A status of 0 or below leaves the action running.
            if (unitStatePetTrainer.status > 0) // mini game is over
            {
                unit.SetUnitState(null);
                this.isCompleted = true;
                this.status = unitStatePetTrainer.status;
            }
        }
    }
}
