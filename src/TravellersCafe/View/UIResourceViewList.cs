using System.Collections.Generic;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A row of resource counters; views added at runtime come from resourceViewPool.
    /// </summary>
    public partial class UIResourceViewList : MonoBehaviour
    {
        public List<UIResourceView> resourceViews = new List<UIResourceView>();
        public UIObjectPool resourceViewPool;
    }
}
