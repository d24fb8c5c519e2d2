using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The AI's tutorial part: the running tutorial monitor, and the tutorial locks (counted per type) that other
    /// features hold while they need the screen, so that no tutorial starts meanwhile.
    /// </summary>
    public partial class TutorialAI : CoreGameAISubController
    {
        public Coroutine tutorialCoroutine;

        readonly Dictionary<string, int> locks = new Dictionary<string, int>();

        public void IncTutorialLock(string lockType)
        {
            locks.TryGetValue(lockType, out int count);
            locks[lockType] = count + 1;
        }

        /// <summary>
        /// Releasing a lock not held is logged and ignored.
        /// </summary>
        public void DecTutorialLock(string lockType)
        {
            if (!locks.TryGetValue(lockType, out int count))
            {
                SkyDebug.LogWarning("[TutorialAI].DecTutorialLock not locked: " + lockType);
                return;
            }
            if (count <= 1)
            {
                locks.Remove(lockType);
            }
            else
            {
                locks[lockType] = count - 1;
            }
        }

        public bool IsHaveTutorialLock() => locks.Count > 0;

        public bool IsHaveTutorialLockByType(string lockType) => locks.ContainsKey(lockType);

        public int NumTutorialLocks() => locks.Values.Sum();
    }
}
