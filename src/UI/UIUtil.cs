using UnityEngine;

namespace Miraren.UI
{
    public static class UIUtil
    {
        /// <summary>
        /// Shows or hides the object; a missing object is skipped.
        /// </summary>
        public static void SetDisplay(GameObject obj, bool isDisplay)
        {
            if (obj != null && obj.activeSelf != isDisplay)
            {
                obj.SetActive(isDisplay);
            }
        }
    }
}
