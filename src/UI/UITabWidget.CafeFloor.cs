/*
 * Lets callers switch single tabs on or off by index: UITabWidget passes each call to its tab bar,
 * which sets that toggle's interactable flag.
 */
namespace Miraren.UI
{
    public partial class UITabBar
    {
        public int count => tabToggles.Count;

        public void EnableTabToggle(int index) => tabToggles[index].interactable = true;

        public void DisableTabToggle(int index) => tabToggles[index].interactable = false;
    }

    public partial class UITabWidget
    {
        public int count => tabWidgets.Count;

        public UIToggle GetTabToggle(int index) => tabBar.GetTabToggle(index);

        public void EnableTabToggle(int index) => tabBar.EnableTabToggle(index);

        public void DisableTabToggle(int index) => tabBar.DisableTabToggle(index);
    }
}
