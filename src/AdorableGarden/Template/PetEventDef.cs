using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A dated pet event, its theme and the pet it offers.
    /// </summary>
    public class PetEventDef : LiveEventDefBase<PetEventDef>
    {
        public PetEventType type;
        public string petTemplateId;

        /// <summary>
        /// The soonest event that has not started yet, or null.
        /// </summary>
        public static PetEventDef GetNextUpcomingEvent()
        {
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            return All.Where(def => def.startAt > now).OrderBy(def => def.startAt).FirstOrDefault();
        }
    }
}
