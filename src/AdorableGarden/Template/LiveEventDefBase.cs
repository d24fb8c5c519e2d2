using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A dated live event (festival, merge, pet or race): found by id, or the one running now.
    /// </summary>
    public abstract class LiveEventDefBase<T> : TemplateBase<T> where T : LiveEventDefBase<T>
    {
        public long startAt;
        public long endAt;

        public string id { get { return templateId; } }

        public static T GetById(string id)
        {
            return Find(id);
        }

        /// <summary>
        /// The event running now; of several, the one that started last.
        /// </summary>
        public static T GetActive()
        {
            return All.Where(def => def.IsActive()).OrderByDescending(def => def.startAt).FirstOrDefault();
        }

        /// <summary>
        /// Active from startAt to endAt, both inclusive (Unix seconds).
        /// </summary>
        public bool IsActive()
        {
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            return startAt <= now && now <= endAt;
        }
    }
}
