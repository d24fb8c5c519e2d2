/*
 * Defines the step types that unit AI is built from. Each subclass of AIAction only stores the
 * arguments its constructor receives and has no behaviour here. Steps nest through
 * AIActionSequence, and positions are Vector2 room coordinates. Decor slots, placements and rooms
 * are referenced by string id rather than by object; the only exception is the unit in
 * AIActionUsingDecor.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class AIActionSequence : AIAction
    {
        /// <summary>
        /// The list is kept by reference, not copied, so later changes to the caller's list show up
        /// in the sequence.
        /// </summary>
        public List<AIAction> actions;

        public AIActionSequence(List<AIAction> actions)
        {
            this.actions = actions;
        }
    }

    /// <summary>
    /// Waits sec seconds; a negative sec waits forever. With isApplyUnitState the unit shows a wait state meanwhile.
    /// </summary>
    public class AIActionWait : AIAction
    {
        public float sec;
        public bool isApplyUnitState;

        /// <summary>
        /// isApplyUnitState defaults to false, so a plain wait does not ask for the wait state.
        /// </summary>
        public AIActionWait(float sec, bool isApplyUnitState = false)
        {
            this.sec = sec;
            this.isApplyUnitState = isApplyUnitState;
        }
    }

    /// <summary>
    /// Walks from one room position to another along a found path.
    /// </summary>
    public class AIActionMove : AIAction
    {
        public Vector2 from;
        public Vector2 to;
        /// <summary>
        /// speed is stored as given, with no check for zero or negative values.
        /// </summary>
        public float speed;

        public AIActionMove(Vector2 from, Vector2 to, float speed)
        {
            this.from = from;
            this.to = to;
            this.speed = speed;
        }
    }

    public class AIActionSnap : AIAction
    {
        public Vector2 roomTo;

        public AIActionSnap(Vector2 roomTo)
        {
            this.roomTo = roomTo;
        }
    }

    public class AIActionFaceDirection : AIAction
    {
        public string placementId;
        /// <summary>
        /// Only the placement id to face is stored, not a direction. isOpposite defaults to false.
        /// </summary>
        public bool isOpposite;

        public AIActionFaceDirection(string placementId, bool isOpposite = false)
        {
            this.placementId = placementId;
            this.isOpposite = isOpposite;
        }
    }

    public class AIActionSwitchLayer : AIAction
    {
        public string sortingLayerName;
        /// <summary>
        /// The layer name and the order within that layer are stored together, so one step changes
        /// both.
        /// </summary>
        public int sortingOrder;

        public AIActionSwitchLayer(string sortingLayerName, int sortingOrder)
        {
            this.sortingLayerName = sortingLayerName;
            this.sortingOrder = sortingOrder;
        }
    }

    public class AIActionUnitState : AIAction
    {
        public UnitState unitState;

        public AIActionUnitState(UnitState unitState)
        {
            this.unitState = unitState;
        }
    }

    public class AIActionUnitViewComp : AIAction
    {
        /// <summary>
        /// Holds a System.Type, not an instance: the component is named by its type.
        /// </summary>
        public Type compType;

        public AIActionUnitViewComp(Type compType)
        {
            this.compType = compType;
        }
    }

    /// <summary>
    /// Makes unit (or nobody, for null) the decor slot's child, i.e. its user.
    /// </summary>
    public class AIActionUsingDecor : AIAction
    {
        public string decorSlotId;
        public Unit unit;

        public AIActionUsingDecor(string decorSlotId, Unit unit)
        {
            this.decorSlotId = decorSlotId;
            this.unit = unit;
        }
    }

    public class AIActionDecorSlotSetChild : AIAction
    {
        /// <summary>
        /// The set and clear steps carry only the slot id; unlike AIActionUsingDecor, neither names
        /// a unit.
        /// </summary>
        public string decorSlotId;

        public AIActionDecorSlotSetChild(string decorSlotId)
        {
            this.decorSlotId = decorSlotId;
        }
    }

    public class AIActionDecorSlotClearChild : AIAction
    {
        public string decorSlotId;

        public AIActionDecorSlotClearChild(string decorSlotId)
        {
            this.decorSlotId = decorSlotId;
        }
    }

    public class AIActionSwitchToRoom : AIAction
    {
        /// <summary>
        /// Both rooms are stored as template ids: the one being left and the one being entered.
        /// </summary>
        public string oldRoomTemplateId;
        public string newRoomTemplateId;

        public AIActionSwitchToRoom(string oldRoomTemplateId, string newRoomTemplateId)
        {
            this.oldRoomTemplateId = oldRoomTemplateId;
            this.newRoomTemplateId = newRoomTemplateId;
        }
    }

    /// <summary>
    /// Carries no data; the type alone is the step.
    /// </summary>
    public class AIActionExit : AIAction
    {
    }

    /// <summary>
    /// A special guest's visit; its buff runs it and marks it done.
    /// </summary>
    public partial class AIActionSpecialUnit : AIAction
    {
    }
}
