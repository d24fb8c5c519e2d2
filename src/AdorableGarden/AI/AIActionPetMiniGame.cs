/*
 * Plays the same click, confirm and mini game sequence as the festival guest, but for a pet event.
 * The PetEventController is fetched on every update; it builds a UnitStatePetTrainer as the mini
 * game state and is told of the click and the confirm answer. The click prompt and dialog reuse
 * the festival state types, so only the third state and the controller differ, and analytics are
 * logged under "pet". Each handler either moves the unit to the next state, or clears it and
 * completes the action, leaving the result in status.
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
    public class AIActionPetMiniGame : AIAction
    {
        /// <summary>
        /// Stays -1 while running. It becomes 0 if the click window ran out, 1 if the player
        /// declined, or else the trainer state's positive status.
        /// </summary>
        public int status = -1;

        public AIActionPetMiniGame(long instanceId) : 
            base(instanceId)
        { }
        
        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            // Without a current pet event, the unit's state is cleared and the action ends
            // regardless of its step.
            if (PetEventController.GetCurPetEventController(context.game) == null)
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
                OnUpdate_PetConfirmDialog(context, deltaTime, unit);
            }
            else if (unit.unitState is UnitStatePetTrainer)
            {
                OnUpdate_PetMiniGame(context, deltaTime, unit);
            }
            else
            {
                // Covers a unit with no state or an unrelated one: it gets a fresh click window of
                // 90, handled from the next update.
                unit.SetUnitState(new UnitStateFestWaitForClick(90f));
            }
        }

        // unit.unitState = WaitForClickState
        public void OnUpdate_WaitForClick(LogicContext context, float deltaTime, Unit unit)
        {
            // Re-checking the type makes a direct call with the wrong state a no-op.
            if (!(unit.unitState is UnitStateFestWaitForClick))
                return;
            
            UnitStateFestWaitForClick unitStateFestWaitForClick = unit.unitState as UnitStateFestWaitForClick;
            if (unitStateFestWaitForClick.isClicked)
            {
                unit.SetUnitState(new UnitStateFestConfirmDialog());
                PetEventController.GetCurPetEventController(context.game).OnSpecialGuestClicked(context as GardenLogicContext, unit);
            }
            else
            {
                // For example, with deltaTime 0.5 the window of 90 lasts 180 updates before it is
                // logged as missed and the action completes with status 0.
                unitStateFestWaitForClick.secLeft -= deltaTime;
                if (unitStateFestWaitForClick.secLeft <= 0)
                {
                    SpecialGuestAnalytics.Log("pet", "missed");
                    unit.SetUnitState(null);
                    isCompleted = true;
                    status = 0;
                }
            }
        }
        
        // unit.unitState = PetConfirmDialogState
        public void OnUpdate_PetConfirmDialog(LogicContext context, float deltaTime, Unit unit)
        {
            if (!(unit.unitState is UnitStateFestConfirmDialog))
                return;
            
            UnitStateFestConfirmDialog unitStateFestConfirmDialog = unit.unitState as UnitStateFestConfirmDialog;
            // Below zero the dialog is still open. Any non-negative value other than 1 or 0 also
            // leaves the unit in the dialog.
            if (unitStateFestConfirmDialog.status < 0)
                return;
            
            if (unitStateFestConfirmDialog.status == 1) // accepted
            {
                // enter mini game state
                PetEventController petEventController = PetEventController.GetCurPetEventController(context.game);
                UnitStatePetTrainer miniGameState = petEventController.GenerateSpecialGuestState(context as GardenLogicContext);
                // Set to 0 so OnUpdate_PetMiniGame treats the game as in progress until a positive
                // result arrives.
                miniGameState.status = 0;	// need player interaction
                unit.SetUnitState(miniGameState);
                SpecialGuestAnalytics.Log("pet", "accepted");
                
                petEventController.OnSpecialGuestConfirmed(context as GardenLogicContext, unit, true);
            }
            else if (unitStateFestConfirmDialog.status == 0)
            {
                // exit
                unit.SetUnitState(null);
                this.isCompleted = true;
                // Declining completes the action with status 1, and the controller is told
                // afterwards with false.
                this.status = 1;
                
                PetEventController petEventController = PetEventController.GetCurPetEventController(context.game);
                SpecialGuestAnalytics.Log("pet", "skipped");
                petEventController.OnSpecialGuestConfirmed(context as GardenLogicContext, unit, false);
            }
        }
        
        // unit.unitState = PetMiniGame
        public void OnUpdate_PetMiniGame(LogicContext context, float deltaTime, Unit unit)
        {
            if (!(unit.unitState is UnitStatePetTrainer))
                return;
            
            UnitStatePetTrainer unitStatePetTrainer = unit.unitState as UnitStatePetTrainer;
            if (unitStatePetTrainer.status == 0)    // mini game in progress
                return;
            
            if (unitStatePetTrainer.status > 0) // mini game is over
            {
                unit.SetUnitState(null);
                this.isCompleted = true;
                // Only a positive trainer status is copied out as the result; 0 and below keep the
                // action waiting.
                this.status = unitStatePetTrainer.status;
            }
        }
    }
}
