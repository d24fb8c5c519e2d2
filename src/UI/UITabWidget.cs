using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// The row of toggles that picks a tab.
    /// </summary>
    public partial class UITabBar : MonoBehaviour
    {
        public List<UIToggle> tabToggles = new List<UIToggle>();

        public UIToggle GetTabToggle(int index) => tabToggles[index];
    }

    /// <summary>
    /// Pages shown one at a time, chosen by a tab bar; currentIndex is -1 until a tab is shown.
    /// </summary>
    public partial class UITabWidget : MonoBehaviour
    {
        public UITabBar tabBar;
        public List<MonoBehaviour> tabWidgets = new List<MonoBehaviour>();

        public int currentIndex { get; private set; } = -1;

        public event Action<int> onTabChanged;

        public MonoBehaviour GetTabWidget(int index) => tabWidgets[index];

        /// <summary>
        /// Shows page index and hides the others; onTabChanged fires only when isNotify is set.
        /// </summary>
        public void SetTabDisplay(int index, bool isNotify = false)
        {
            currentIndex = index;
            for (int ii = 0; ii < tabWidgets.Count; ii++)
            {
                tabWidgets[ii].gameObject.SetActive(ii == index);
            }
            if (tabBar != null && index < tabBar.tabToggles.Count)
            {
                tabBar.tabToggles[index].isOn = true;
            }
            if (isNotify)
            {
                onTabChanged?.Invoke(index);
            }
        }
    }
}
