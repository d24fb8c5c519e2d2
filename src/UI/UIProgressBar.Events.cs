using System;
using System.Collections;
using UnityEngine;

namespace Miraren.UI
{
    public partial class UIProgressBar
    {
        /// <summary>
        /// The whole value a bar shows, read back from its fill: 3 of max 5 shows 0.6 and reads 3.
        /// </summary>
        public int GetValue(int index = 0) => Mathf.RoundToInt(GetFill(index) * GetMaxValue(index));

        /// <summary>
        /// Waits until the shown fill has reached the value, then calls onComplete.
        /// </summary>
        public IEnumerator WaitForEaseComplete(Action onComplete)
        {
            yield return WaitForEaseComplete();
            onComplete?.Invoke();
        }
    }
}
