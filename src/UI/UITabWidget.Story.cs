namespace Miraren.UI
{
    public partial class UITabWidget
    {
        public int CurTabIndex => currentIndex;

        public int GetTabCount() => tabWidgets.Count;

        /// <summary>
        /// Lets the player pick the tab again.
        /// </summary>
        public void EnableTab(int index)
        {
            SetTabInteractable(index, true);
        }

        /// <summary>
        /// Keeps the player from picking the tab; its page can still be shown by code.
        /// </summary>
        public void DisableTab(int index)
        {
            SetTabInteractable(index, false);
        }

        void SetTabInteractable(int index, bool isInteractable)
        {
            if (tabBar != null && index < tabBar.tabToggles.Count)
            {
                tabBar.tabToggles[index].interactable = isInteractable;
            }
        }
    }
}
