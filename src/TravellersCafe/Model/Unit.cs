using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A guest, staff member, pet or fairy in the cafe: where it stands in its room and what it is doing.
    /// Position and state changes are told to the game as model events.
    /// </summary>
    public class Unit : TemplateObject
    {
        public long instanceId;
        public string roomTemplateId;
        public Vector2 pos;
        public UnitState unitState { get; private set; }
        /// <summary>
        /// A dispatcher id the AI sends the unit to on its next acceptance instead of choosing one.
        /// </summary>
        public string defaultAIDispatcherId;
        public UnitStat movespeed;
        public string buffId;
        public int guestIndex;
        public SkyNum cookSecMul = SkyNum.One;

        CoreGame game;

        public Unit(CoreGame game, long instanceId, UnitData unitData)
        {
            this.game = game;
            this.instanceId = instanceId;
            templateId = unitData.templateId;
            movespeed = new UnitStat(unitData.movespeed);
            buffId = unitData.buffId;
        }

        public override string GetInstanceId()
        {
            return instanceId.ToString();
        }

        public override Vector2 GetPos(CoreGame game)
        {
            return pos;
        }

        public float GetMoveSpeed()
        {
            return movespeed.Value;
        }

        public void UpdatePos(Vector2 newPos)
        {
            if (pos == newPos)
            {
                return;
            }
            Vector2 from = pos;
            pos = newPos;
            game.ModelEventUnitMoved?.Invoke(EventDataPool.instance.GetModelEventUnitMovedData(this, from, newPos));
        }

        public void SetUnitState(UnitState newState)
        {
            if (unitState == newState)
            {
                return;
            }
            UnitState oldState = unitState;
            unitState = newState;
            game.ModelEventUnitStateChanged?.Invoke(EventDataPool.instance.GetModelEventUnitStateChangedData(this, oldState, newState));
        }
    }
}
