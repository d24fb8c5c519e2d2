/*
 * Turns the unit to face left or right in a single update and completes at once, so the next
 * action can run on the next update.
 */
namespace Miraren.AdorableGarden.AI
{
    public class AIActionFaceDirection : AIAction
    {
        public bool isLeft;

        public AIActionFaceDirection(bool isLeft, long instanceId) : base(instanceId)
        {
            this.isLeft = isLeft;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Model.Unit unit)
        {
            unit.SetOrientation(this.isLeft);
            isCompleted = true;
        }
    }
}
