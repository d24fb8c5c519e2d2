using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorView
    {
        /// <summary>
        /// The decor fitted in the slot now, and the object that shows it (a blank placeholder without art).
        /// </summary>
        public string CurDecorId { get; private set; }
        GameObject decorObj;

        public void SetDecor(string decorId)
        {
            if (CurDecorId == decorId && decorObj != null)
            {
                return;
            }
            CurDecorId = decorId;
            if (decorObj != null)
            {
                Destroy(decorObj);
                decorObj = null;
            }
            if (!string.IsNullOrEmpty(decorId))
            {
                decorObj = new GameObject(decorId);
                decorObj.transform.SetParent(transform, false);
            }
        }

        /// <summary>
        /// The transforms that show the decor itself (what an upgrade effect scales), not the slot's icons.
        /// </summary>
        public List<Transform> GetDecorTransforms()
        {
            List<Transform> result = new List<Transform>();
            if (decorObj != null)
            {
                result.Add(decorObj.transform);
            }
            return result;
        }
    }
}
