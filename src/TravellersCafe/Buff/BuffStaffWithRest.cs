/*
 * Base for staff buffs with a rest cycle; subclasses implement DoneResting to restart their work.
 */
using Miraren.TravellersCafe.AI;

namespace Miraren.TravellersCafe.Buff
{
    public abstract class BuffStaffWithRest : Buff
    {
        public abstract void DoneResting(GameLogicContext context, long ownerInstanceId);
    }
}
