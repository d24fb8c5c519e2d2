using System.Collections.Generic;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The decor shop's pick history: for each set (per kind) and each decor (per set), how many
    /// windows have passed since it was last picked, and which festival mix the current window has.
    /// Something never picked counts as long ago.
    /// </summary>
    public class DailyDecorGenManager
    {
        public const int NeverPicked = int.MaxValue;

        public string mixWindowId;
        public bool isFestivalHeavy;
        public Dictionary<string, int> setTimesSinceLastPicked = new Dictionary<string, int>();
        public Dictionary<string, int> decorTimesSinceLastPicked = new Dictionary<string, int>();

        public int GetSetTimesSinceLastPicked(CatalogGroupType kind, string setId)
        {
            return setTimesSinceLastPicked.TryGetValue(SetKey(kind, setId), out int times) ? times : NeverPicked;
        }

        public int GetDecorTimesSinceLastPicked(string setId, string decorId)
        {
            return decorTimesSinceLastPicked.TryGetValue(DecorKey(setId, decorId), out int times) ? times : NeverPicked;
        }

        /// <summary>
        /// Of the offered sets, the picked ones start again from 0 and the others age by one window.
        /// </summary>
        public void MarkSetsPicked(CatalogGroupType kind, IEnumerable<string> offeredSetIds, ICollection<string> pickedSetIds)
        {
            foreach (string setId in offeredSetIds)
            {
                Age(setTimesSinceLastPicked, SetKey(kind, setId), pickedSetIds.Contains(setId));
            }
        }

        /// <summary>
        /// Of the set's decor, the picked ones start again from 0 and the others age by one window.
        /// </summary>
        public void MarkDecorsPicked(string setId, IEnumerable<string> decorIds, ICollection<string> pickedDecorIds)
        {
            foreach (string decorId in decorIds)
            {
                Age(decorTimesSinceLastPicked, DecorKey(setId, decorId), pickedDecorIds.Contains(decorId));
            }
        }

        static void Age(Dictionary<string, int> history, string key, bool isPicked)
        {
            if (isPicked)
            {
                history[key] = 0;
            }
            else if (history.TryGetValue(key, out int times) && times < NeverPicked)
            {
                history[key] = times + 1;
            }
        }

        static string SetKey(CatalogGroupType kind, string setId) => kind + "/" + setId;

        static string DecorKey(string setId, string decorId) => setId + "/" + decorId;
    }
}
