using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A unit (guest, gardener, pet, avatar...) in a game scene: where it stands in room space,
    /// what it is doing (unitState), how it moves (moveState, null on the ground) and its AI.
    /// Each change is reported through ModelEvent, which the room holding the unit forwards.
    /// </summary>
    public partial class Unit
    {
        public long instanceId;
        public string templateId;
        public UnitAI ai = new UnitAI();
        public Vector2 pos;
        public bool isFaceRight;
        public bool isPlayerOwned;
        public IdleStat movespeed = new IdleStat { baseValue = IdleNum.one };
        public IdleStat harvestspd = new IdleStat { baseValue = IdleNum.one };
        public Pet pet;
        public UnitState unitState { get; private set; }
        public MoveState moveState { get; private set; }
        public Action<EventData> ModelEvent;

        public Unit(long instanceId, string templateId)
        {
            this.instanceId = instanceId;
            this.templateId = templateId;
        }

        /// <summary>
        /// Moves to a room position; a move with a sideways part turns the unit that way.
        /// </summary>
        public void MoveTo(Vector2 to)
        {
            if (to.x != pos.x)
            {
                SetOrientation(to.x > pos.x);
            }
            pos = to;
            ModelEvent?.Invoke(new ModelEventUnitMovedData { unit = this, to = to });
        }

        /// <summary>
        /// How fast this unit harvests, as a multiplier of the crop's harvest speed.
        /// </summary>
        public float GetUnitHarvestSpd()
        {
            return (float)(double)harvestspd.GetValue();
        }

        public void SetOrientation(bool isFaceRight)
        {
            if (this.isFaceRight == isFaceRight)
            {
                return;
            }
            this.isFaceRight = isFaceRight;
            ModelEvent?.Invoke(new ModelEventUnitFaceDirectionData { unit = this, isLeft = !isFaceRight });
        }

        public void SetUnitState(UnitState unitState)
        {
            UnitState unitStateOld = this.unitState;
            this.unitState = unitState;
            ModelEvent?.Invoke(new ModelEventUnitStateChangedData { unit = this, unitStateOld = unitStateOld, unitStateNew = unitState });
        }

        public void SetMoveState(MoveState moveState)
        {
            MoveState moveStateOld = this.moveState;
            this.moveState = moveState;
            ModelEvent?.Invoke(new ModelEventUnitMoveStateChangedData { unit = this, moveStateOld = moveStateOld, moveStateNew = moveState });
        }
    }

    /// <summary>
    /// What a unit is busy with (carrying a crop, sleeping, waiting for a tap...); null when idle.
    /// </summary>
    public abstract class UnitState
    {
    }

    /// <summary>
    /// How a unit travels between floors; a unit on the ground has none.
    /// </summary>
    public abstract class MoveState
    {
        public int fromFloorIndex;
        public int toFloorIndex;

        protected MoveState(int fromFloorIndex, int toFloorIndex)
        {
            this.fromFloorIndex = fromFloorIndex;
            this.toFloorIndex = toFloorIndex;
        }
    }

    public class MoveStateFly : MoveState
    {
        public MoveStateFly(int fromFloorIndex, int toFloorIndex) : base(fromFloorIndex, toFloorIndex)
        {
        }
    }

    public class MoveStateClimbLadder : MoveState
    {
        public MoveStateClimbLadder(int fromFloorIndex, int toFloorIndex) : base(fromFloorIndex, toFloorIndex)
        {
        }
    }
}
