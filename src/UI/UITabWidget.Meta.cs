namespace Miraren.UI
{
    public partial class UITabWidget
    {
        /// <summary>
        /// The page shown; -1 before any.
        /// </summary>
        public int CurTabIndex => currentIndex;

        public int GetTabCount() => tabWidgets.Count;

        /// <summary>
        /// Lets the player pick tab index again.
        /// </summary>
        public void EnableTab(int index) => SetTabInteractable(index, true);

        /// <summary>
        /// Keeps the player from picking tab index; its toggle stays in the bar.
        /// </summary>
        public void DisableTab(int index) => SetTabInteractable(index, false);

        void SetTabInteractable(int index, bool isInteractable)
        {
            if (tabBar != null && index >= 0 && index < tabBar.tabToggles.Count)
            {
                tabBar.tabToggles[index].interactable = isInteractable;
            }
        }
    }
}
