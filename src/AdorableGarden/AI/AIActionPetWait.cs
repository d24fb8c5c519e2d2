/*
 * Keeps a pet idle for a set time while its owner's target position stays where it was when the
 * wait began. Each update completes the action if the owner unit is gone, or if AIDispatchPets
 * reports a different target for the owner. Otherwise it completes once the duration runs down; a
 * negative duration skips the countdown, so only the first two checks can end it.
 */
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionPetWait : AIAction
    {
        public long ownerUnitId;
        public Vector2 ownerTgtPos;
        
        public float duration { get; private set; }

        public AIActionPetWait(float duration, long ownerUnitId, Vector2 ownerTgtPos, long instanceId) : base(instanceId)
        {
            this.duration = duration;
            this.ownerUnitId = ownerUnitId;
            this.ownerTgtPos = ownerTgtPos;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Model.Unit unit)
        {
            var owner = (context as GardenLogicContext).Game.GetUnit(ownerUnitId);
            if (owner == null)
            {
                this.isCompleted = true;
                return;
            }
            
            Vector2 ownerNewTgtPos = AIDispatchPets.GetPetOwnerTgtPos(owner);
            if (ownerTgtPos != ownerNewTgtPos)
            {
                this.isCompleted = true;
                return;
            }

            if (duration < 0)
                return;
            
            // For example, 1.5 with deltaTime 0.5 completes on the third update, and 0 completes
            // on the first.
            duration -= deltaTime;
            if (duration <= 0f)
            {
                this.isCompleted = true;
            }
        }
    }
}
